using UnityEngine;
using UnityEngine.UI;

public class CareerManager: MonoBehaviour {

	public Image imgRank2;
	public Text txtRank2;
	public Text txtStars;

	public float numWins0;
	public float numWins1;
	public float numWins2;
	public Image progressBar;

    /// <summary>
    /// Fills the progress bar toward the next rank. For example, winPoints 10, 30 and 50 for this
    /// rank, the user and the next rank give (30-10)/(50-10) = 0.5.
    /// </summary>
    void Start()
	{
		// Adding zero points runs AddWinPoints with no gain, before currentRank is read below.
		GM.Instance.user.AddWinPoints (0);
		numWins0 = Data.ranks.winPoints [GM.Instance.user.currentRank];
		numWins1 = GM.Instance.user.winPoints;

		if(Data.ranks.title.Count > GM.Instance.user.currentRank+1)
		{
			txtRank2.text = Data.ranks.title[GM.Instance.user.currentRank+1];
			imgRank2.sprite = GM.Instance.art.imgRanks [GM.Instance.user.currentRank+1];
			numWins2 = Data.ranks.winPoints [GM.Instance.user.currentRank+1];
		}
		else
		{
			txtRank2.text = Data.ranks.title[GM.Instance.user.currentRank];
			imgRank2.sprite = GM.Instance.art.imgRanks [GM.Instance.user.currentRank];
			// At the top rank numWins2 equals numWins1, so the bar is full; if numWins1 also
			// equals numWins0, the division is 0/0, which is taken as full too.
			numWins2 = numWins1;
		}

		float dopCost = (numWins1-numWins0) / (numWins2-numWins0);
		if(dopCost>1 || float.IsNaN(dopCost))dopCost=1;
		progressBar.transform.localScale = new Vector2 (dopCost, 1);
	}
}
