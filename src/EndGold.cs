/*
 * Pooled gold label: GoldVisible shows "+amount+suffix" and activates it, and EnableGoldObject
 * deactivates it so ResourcesManager can reuse it.
 */
using UnityEngine;

public class EndGold : MonoBehaviour
{
    [SerializeField] private TextMesh goldText_;

    public void GoldVisible(double _gold)
    {
        string goldNotation = string.Empty;
        string goldAmountText = Defines.Utils.TranslateGoldWrite(_gold, ref goldNotation);

        goldText_.text = "+" + goldAmountText + goldNotation;
        gameObject.SetActive(true);
    }

    public void EnableGoldObject()
    {
        gameObject.SetActive(false);
    }
}
