/*
 * Fills a war report overview row with a player's name, icon, position, power and troop losses,
 * dragon skills and legend heroes. SeedData sets the labels and toggles the dragon and legend
 * placeholders. CreateParliament spawns one ParliamentHeroItem per legend table in a row under
 * parliaContainer. It tracks them so DestroyAllHeroBookItem can remove them later.
 */
#region

using I2.Loc;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class WarOverview : MonoBehaviour
{
    public class Data
    {
        public string name;
        public string icon;
        public string setIcon;
        public string k;
        public string x;
        public string y;
        public long powerlost;
        public long trooplost;
        public Hashtable dsht = null;
        public List<Hashtable> mylegend = null;
    }
    /// <summary>
    /// Horizontal gap between neighbouring hero items.
    /// </summary>
    private const float parliaGapX = 30.0f;
    public GameObject parliaContainer;
    public UILabel playername;
    public UITexture icon;
    public UILabel position;
    public UILabel powerlost;
    public DragonSkillForWarReportComponent dsc;
    public UILabel nodragonlbl;
    public UILabel nolegendlbl;
    public UILabel trooplost;
    private List<ParliamentHeroItem> _AllParliamentHeroItem = new List<ParliamentHeroItem>();

    public void SeedData(WarOverview.Data d)
    {
        playername.text = d.name;
        CustomIconLoader.Instance.requestCustomIcon(icon, d.icon, d.setIcon, false);
        position.text = " X: " + d.x + " Y: " + d.y;
        // Power lost is shown with a leading minus, so 200 appears as "-200".
        powerlost.text = "-" + d.powerlost;
        // Without a dragon table the skill component is hidden and the no-dragon label is shown
        // instead.
        if (d.dsht != null)
        {
            dsc.gameObject.SetActive(true);
            dsc.FeedData<DragonSkillForWarReportComponentData>(d.dsht);
            nodragonlbl.gameObject.SetActive(false);
        }
        else
        {
            dsc.gameObject.SetActive(false);
            nodragonlbl.gameObject.SetActive(true);
        }
        nolegendlbl.gameObject.SetActive(d.mylegend == null || d.mylegend.Count == 0);
        trooplost.text = d.trooplost.ToString();
    }

    /// <summary>
    /// Positions restart at index 0 on each call. Items from an earlier call stay in the same slots
    /// unless DestroyAllHeroBookItem runs first.
    /// </summary>
    public void CreateParliament(List<Hashtable> myLegend)
    {
        GameObject heroItemTemplate = AssetManager.Instance.Load("Prefab/UI/Common/ParliamentHeroItem", null) as GameObject;
        int count = 0;
        foreach (Hashtable ht in myLegend)
        {
            ParliamentHeroItem item = CreateHeroBookItem(heroItemTemplate, count);
            DB.LegendCardData d = new DB.LegendCardData();
            d.Decode(ht, 0L);
            item.SetData(d);
            item.ShowlabelLevel(true);
            ++count;
        }
    }

    protected ParliamentHeroItem CreateHeroBookItem(GameObject heroItemTemplate, int count)
    {
        GameObject itemObject = UnityEngine.Object.Instantiate(heroItemTemplate);
        ParliamentHeroItem item = itemObject.GetComponent<ParliamentHeroItem>();
        _AllParliamentHeroItem.Add(item);
        itemObject.transform.SetParent(parliaContainer.transform);
        // Items sit side by side at index times (widget width + gap), so width 100 gives x = 0,
        // 130, 260.
        itemObject.transform.localPosition =
            Vector3.zero + Vector3.right * ((itemObject.GetComponent<UIWidget>().width + parliaGapX) * count);
        itemObject.transform.localScale = Vector3.one;
        return item;
    }

    public void DestroyAllHeroBookItem()
    {
        foreach (ParliamentHeroItem heroBookItem in _AllParliamentHeroItem)
        {
            // Unity's object test skips items whose game object is already destroyed.
            if (heroBookItem.gameObject)
            {
                heroBookItem.gameObject.transform.SetParent(null);
                UnityEngine.Object.Destroy(heroBookItem.gameObject);
            }
        }
        _AllParliamentHeroItem.Clear();
    }
}
