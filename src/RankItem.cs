/*
 * Fills one ranking row. Ranks 1 to 3 show the medal sprite rankSprite_[rank - 1], a white name
 * and a dark number colour chosen per rank. Any higher rank hides the image and gives both texts
 * one light colour.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 랭크아이템 처리.
/// </summary>
public class RankItem : MonoBehaviour
{
	[SerializeField]
	private Sprite[] rankSprite_;

	[SerializeField]
	private Image rankImage_;

	[SerializeField]
	private Text rankText_;

	[SerializeField]
	private Text rankerName_;

	[SerializeField]
	private Text rankerValue_;

	public void InitRankingItem(int _rank, string _name, string _value)
	{
		// Ranks are taken to start at 1, so 1 to 3 pick sprites 0 to 2 and the sprite array needs
		// three entries.
		if (_rank < 4)
		{
			rankImage_.gameObject.SetActive(true);
			rankImage_.sprite = rankSprite_[_rank - 1];
			rankerName_.color = Color.white;
			if (_rank == 1)
			{
				rankText_.color = new Color(0.41f, 0.011f, 0.011f);
			}
			else if (_rank == 2)
			{
				rankText_.color = new Color(0.137f, 0.0152f, 0.0152f);
			}
			else
			{
				rankText_.color = new Color(0.152f, 0.019f, 0.019f);
			}
		}
		else
		{
			rankImage_.gameObject.SetActive(false);
			Color rankColor = new Color(0.76f, 0.84f, 0.87f);
			rankerName_.color = rankColor;
			rankText_.color = rankColor;
		}
		rankText_.text = _rank.ToString();
		rankerName_.text = _name;
		rankerValue_.text = _value;
	}
}
