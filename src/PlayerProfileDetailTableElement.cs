/*
 * Fills a titled table of name/value rows. It reuses the LabelPair children already under this
 * object, inactive ones included, and creates new ones from the prefab only for rows beyond them.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerProfileDetailTableElement : MonoBehaviour {
    private const string LABEL_PAIR_PATH = "Prefab/UI/Dialogs/PlayerProfile/LabelPair";

    public UILabel titleLabel;

    private List<NameValuePair> pairs;

    public void UpdateUI(string title, List<NameValuePair> pairs) {
        titleLabel.text = title;

        PlayerProfileLabelPair[] labelPairList = GetComponentsInChildren<PlayerProfileLabelPair>(true);
        var labelPairPrefab = AssetManager.Instance.HandyLoad(LABEL_PAIR_PATH) as GameObject;

        // disable all label pairs first
        for (int i = 0; i < labelPairList.Length; i++) {
            labelPairList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < pairs.Count; i++) {
            // Rows past the existing children come from the prefab: with 3 children and 5 pairs,
            // rows 3 and 4 are added, and with 5 children and 3 pairs the last two stay hidden.
            if (i >= labelPairList.Length) {
                var pair = NGUITools.AddChild(gameObject, labelPairPrefab);
                pair.GetComponent<PlayerProfileLabelPair>().UpdateUI(pairs[i].nameKey, pairs[i].value);
            } else {
                labelPairList[i].gameObject.SetActive(true);
                labelPairList[i].UpdateUI(pairs[i].nameKey, pairs[i].value);
            }
        }
    }
}
