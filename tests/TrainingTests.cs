/*
 * Plays offline training through World and checks the printed screen: right answers counted, the
 * game-over window and its stars, the combo, the hints with their prices and locks, the no-stars
 * window and the gold border. Answer picks the right button, or the next one round modulo 4 for a
 * wrong answer.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrainingTests
{
	static string Answer(bool right)
	{
		int n = right ? Game.level.numAnswerRight : (Game.level.numAnswerRight + 1) % 4;
		return World.Run("GameOfflineManager.GetAnswer " + n);
	}

	[Fact]
	public void RightAnswersCountAndAWrongOneEndsTheGameWithItsStars()
	{
		World.Start();
		string screen = World.Run("ButtonTraining", "ButtonTanksOff", "ButtonSubC2(1)");
		Assert.Contains("=== GameOffline ===", screen);
		// Sub-category 2 offers only category 2 items. Screen buttons count from 1, while answer
		// indexes count from 0.
		Assert.All(Game.level.idAnswer, i => Assert.Equal(2, Game.tItems.category[i]));
		int item = Game.level.idAnswer[Game.level.numAnswerRight];
		Assert.Contains("txtAnswer" + (Game.level.numAnswerRight + 1) + " \"" + Game.tItems.name[item] + "\"", screen);

		Assert.Contains("buttonAnswer" + (Game.level.numAnswerRight + 1) + " <Green>", Answer(true));
		World.Run("wait 2");
		// A right answer stores the item as index + 1 and gives one win point.
		Assert.Equal(new[] { item + 1 }, Data.libraryTanks.key);
		Assert.Equal(1, GM.Instance.user.winPoints);

		// Kept from before the wrong answer so the right button can be checked: it shows <Correct>
		// while the chosen button turns <Red>.
		int right = Game.level.numAnswerRight;
		screen = Answer(false);
		Assert.Contains("buttonAnswer" + (right + 1) + " <Correct>", screen);
		Assert.Contains("<Red>", screen);
		screen = World.Run("wait 2");
		// One right answer pays 1 star at game over, taking 50 to 51.
		Assert.Contains("pop-up pMenuGameOver [MenuGameOver]: numRightAnswers \"Верных ответов: 1\" | getStarsGameOver \"1\"", screen);
		Assert.Contains("txtStars \"51\"", screen);

		Assert.Contains("=== GameOffline ===", World.Run("ButtonReplay"));
		Assert.Equal(0, Game.numRightAnswers);
		World.Run("wait 2");
		Answer(false);
		Assert.Contains("=== Training ===", World.Run("wait 2", "ButtonGameOver"));
	}

	[Fact]
	public void TenRightAnswersInARowShowTheComboAndGrantItsMedal()
	{
		World.Start();
		World.Run("ButtonTraining", "ButtonAirplanesOff", "ButtonSubC4(2)");
		for (int i = 0; i < 9; i++) { Answer(true); World.Run("wait 2"); }
		// Nine right answers in a row leave the combo hidden. The tenth shows 2X for about a
		// second and grants medal 6.
		Assert.Contains("combo hidden", World.Run());
		Answer(true);
		Assert.Contains("combo \"2X\"", World.Run("wait 2"));
		Assert.Contains("combo hidden", World.Run("wait 1"));
		Assert.Contains(6, Data.achievements.key);
	}

	[Fact]
	public void HintsCostTheirPriceOneAQuestionAndStayLockedForTheNextQuestion()
	{
		World.Start();
		World.Run("ButtonTraining", "ButtonShipsOff", "ButtonSubC4(3)");
		string screen = World.Run("GameOfflineManager.UseHint 1");
		// Hint 1 hides two wrong answers for 15 stars (50 to 35). Hint 2 on the same question does
		// nothing and costs nothing.
		Assert.Equal(2, Enumerable.Range(1, 4).Count(n => screen.Contains("buttonAnswer" + n + " hidden")));
		Assert.DoesNotContain("buttonAnswer" + (Game.level.numAnswerRight + 1) + " hidden", screen);
		Assert.Contains("txtStars \"35\"", screen);
		Assert.DoesNotContain("NoCorrect", World.Run("GameOfflineManager.UseHint 2"));
		Assert.Equal(35, GM.Instance.user.stars);

		Answer(true);
		screen = World.Run("wait 2");
		// On the next question hint 1 stays locked, shown red with a clock, and using it charges
		// nothing.
		Assert.Contains("hintButton1 <RedHint>", screen);
		Assert.Contains("hintImg1/clock(Clone) [clock] | hintImg1 image off", screen);
		World.Run("GameOfflineManager.UseHint 1");
		Assert.Equal(35, GM.Instance.user.stars);

		// Hint 2 marks one wrong answer for 10 stars, taking 35 to 25.
		screen = World.Run("GameOfflineManager.UseHint 2");
		Assert.Single(Enumerable.Range(1, 4), n => screen.Contains("buttonAnswer" + n + " <NoCorrect>"));
		Assert.Equal(25, GM.Instance.user.stars);
		Answer(true);
		World.Run("wait 2");

		World.Run("GameOfflineManager.UseHint 3");
		// Hint 3 costs 8 (25 to 17) and lets a wrong pick pass without ending the game; the right
		// pick after it still counts, so 3 right answers.
		Assert.Equal(17, GM.Instance.user.stars);
		Assert.DoesNotContain("pMenuGameOver", Answer(false) + World.Run("wait 2"));
		Answer(true);
		World.Run("wait 2");
		Assert.Equal(3, Game.numRightAnswers);

		// A right pick under the double shot decides the question.
		Answer(true);
		World.Run("wait 2", "GameOfflineManager.UseHint 3");
		Answer(true);
		Assert.DoesNotContain("<Red>", Answer(false));
		Assert.DoesNotContain("pMenuGameOver", World.Run("wait 2"));
		Assert.Equal(5, Game.numRightAnswers);
	}

	[Fact]
	public void AHintWithTooFewStarsOpensTheNoStarsWindowAndChargesNothing()
	{
		World.Start();
		World.Run("ButtonTraining", "ButtonTanksOff", "ButtonSubC3(1)");
		// 10 stars are too few for hint 1's 15, so nothing is charged and no answer is hidden.
		// Hint 2's 10 then takes the balance to 0.
		GM.Instance.AddStars(-40);
		string screen = World.Run("GameOfflineManager.UseHint 1");
		Assert.Contains("pop-up pMenuNoStars", screen);
		Assert.Contains("txtStars \"10\"", screen);
		Assert.DoesNotMatch("buttonAnswer. hidden", screen);
		Assert.Contains("hintButton2 <RedHint>", World.Run("ButtonMenuNoStarsClose", "GameOfflineManager.UseHint 2"));
		Assert.Equal(0, GM.Instance.user.stars);
	}

	[Fact]
	public void AnUnlockedItemGetsTheGoldBorder()
	{
		World.Start();
		World.Run("ButtonTraining", "ButtonTanksOff", "ButtonSubC1(1)");
		// Every item gets a count of 51, which shows the gold border.
		foreach (int num in Game.tItems.num) { Data.libraryTanks.key.Add(num); Data.libraryTanks.value.Add(51); }
		Assert.Contains("imgBorder [borderGold]", World.Run("GameOfflineManager.GetAnswer " + Game.level.numAnswerRight, "wait 2"));
	}
}
