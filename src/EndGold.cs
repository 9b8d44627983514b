using UnityEngine;

public class EndGold : MonoBehaviour
{
    [SerializeField] private TextMesh goldText_;

    public void GoldVisible(double _gold)
    {
        string goldNotation = string.Empty;
        string goldPerSecondText = Defines.Utils.TranslateGoldWrite(_gold, ref goldNotation);

        goldText_.text = "+" + goldPerSecondText + goldNotation;
        gameObject.SetActive(true);
    }

    public void EnableGoldObject()
    {
        gameObject.SetActive(false);
    }
}
