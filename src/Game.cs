using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Shared state for the current round: category, shuffled question order and the current
/// four-answer level.
/// </summary>
public static class Game
{
	//Свойства
	public static int 			cCategoria = 0;		//1- Танки, 2 - Самолеты, 3 - Флот
	public static int 			cSubCategoria = 0;	//0 -  Все, 1 - Россия, 2 - Германия,
	public static Technique 	tItems;
	public static Dict 			libraryT;

	public static List<int>		itemsId;
	private static List<int>	rndLevelsId;		//Массив рандомных номеров вопросов в раунде
	public static List<int>		numAnswerId;		//Номера вариантов ответов
	public static Level			level = new Level();
	private static int			currentNumLevel;	//Текущий уровень
	public static int			numRightAnswers;
	public static int			getStarsGameOver;
	public static int			hintsRound;			//Сколько подсказок использовано в текущем раунде
	public static int			hintsThree;			//Сколько раз использована прсоказка 3 подряд
	public static List<int> 	useHints;
	public static TextAsset		asset = new TextAsset();
	//Картинка
	public static Texture2D 	tex2D;
	public static Sprite		spr2D;
	// ## ** СВОЙСТВА **


	public static string CategoriaName()
	{
		switch (cCategoria) {
		case 1:
			return "tanks";
		case 2: 
			return "planes";
		case 3: 
			return "ships";
		default: 
			return "noname";
		}
	}

	//Инициализация
	public static void Initialize()
	{

	}

	//Обнуление текущей игры. Что вычислить между раундами
	public static void Clear()
	{
		numRightAnswers = 0;
		hintsRound = 0;
		hintsThree = 0;
		useHints = new List<int> ();
		GM.Instance.useHint1 = 0;
		GM.Instance.useHint2 = 0;
		GM.Instance.useHint3 = 0;
	}

	//Выбор категории для игры танки, авиа, флот
	public static void SetCategoria(int catNum, int subCat)
	{
		Clear();
		// The list is rebuilt only when the category or subcategory changes. Calling again with
		// the same pair keeps the current order.
		if (cCategoria != catNum || cSubCategoria != subCat) {
			Debug.Log ("Категория: " + catNum + "; Субкатегория: " + subCat);

			cCategoria = catNum;
			cSubCategoria = subCat;

			switch (cCategoria) {
			case 1:
				tItems = GM.Instance.levelsTanks;
				libraryT = Data.libraryTanks;
				break;
			case 2:
				tItems = GM.Instance.levelsPlanes;
				libraryT = Data.libraryPlanes;
				break;
			case 3: 
				tItems = GM.Instance.levelsShips;
				libraryT = Data.libraryShips;
				break;
			}

			itemsId = new List<int> ();

			for (int i = 0; i < tItems.num.Count; i++) {
				// Subcategory 0 takes every item. Otherwise, only items whose category matches are
				// kept. The list stores indices into tItems, not item ids.
				if (cSubCategoria == 0 || tItems.category [i] == cSubCategoria) {
					itemsId.Add (i);
				}
			}

			NewListLevels ();
		}
	}

	//Создание нового вопроса с вариантами ответов
	public static void NewLevel()
	{

		currentNumLevel++;

		//Если закончились все вопросы, то составляем новый список вопросов
		if (rndLevelsId == null || currentNumLevel >= rndLevelsId.Count) {
			NewListLevels ();
			NewLevel ();
		} else {
			numAnswerId = new List<int>();						//Список из 4 вариантов ответов
			numAnswerId.Add (rndLevelsId [currentNumLevel]);		//Правильный вариант ответа
			RndAnswersId ();									//Еще 3 случайных варианта
			int numTrueRight = numAnswerId [0];					//Запомнить индекс правильного ответа
			Shuffle(numAnswerId);								//Перемешать варианты ответов
			// Example: if the correct id 17 lands at position 2 after the shuffle, numAnswerRight
			// is 2.
			level.numAnswerRight = numAnswerId.IndexOf (numTrueRight);	//Индекс первоначального правильного ответа в перемешанном листе

			for (int i = 0; i < 4; i++) {
				level.idAnswer[i] = numAnswerId[i];
				level.answer [i] = tItems.name[numAnswerId[i]];
			}

			level.fileName = tItems.fileName [numAnswerId [level.numAnswerRight]];
		}
	}

	//Создание списка всех возможных вопросов
	public static void NewListLevels()
	{
		currentNumLevel = -1;
		// This shuffles the same list object as itemsId rather than a copy, so itemsId's order
		// changes too.
		rndLevelsId = itemsId;
		Shuffle (rndLevelsId);
	}

	//Создание листа рандомных чисел - ответов
	static void RndAnswersId()
	{
		// Wrong answers come from the same pool, so the category needs at least 4 items. Otherwise
		// the retry recursion never ends.
		int rNum = rndLevelsId [UnityEngine.Random.Range (0, rndLevelsId.Count)];

		// A duplicate pick restarts the draw. The list grows until it holds 4 distinct ids.
		for (int i = 0; i < numAnswerId.Count; i++) {
			if (rNum == numAnswerId [i]) {
				RndAnswersId ();
				return;
			}
		}

		numAnswerId.Add (rNum);

		if (numAnswerId.Count < 4)
			RndAnswersId ();
	}

	//Тасовка коллекции - перемешивание
	public static void Shuffle<T>(this IList<T> list)
	{
		// A new System.Random on every call is seeded from the clock, so calls close together can
		// give the same order.
		System.Random rng = new System.Random ();
		int n = list.Count;
		// Fisher–Yates shuffle: each position n swaps with a random index from 0 to n, which gives
		// a uniform permutation in place.
		while (n > 1) {
			n--;
			int k = rng.Next(n + 1);
			T value = list[k];
			list[k] = list[n];
			list[n] = value;
		}

	}
}
