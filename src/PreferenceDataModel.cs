/*
 * Single settings values stored as named rows, each read from the value column; there is no ID or
 * indexer, so each property looks up its own row name.
 */
using UnityEngine;
using Syderex.DataModel;

public class PreferenceDataModel : OwlDataModel {

    /// <summary>
    /// The two spider values are read as floats; every other setting here is read as an integer.
    /// </summary>
    public float SpiderSmall { get { return getFloat("spider_small", "value"); } }
    public float SpiderBig { get { return getFloat("spider_big", "value"); } }
    public int Cooler { get { return getInt("cooler", "value"); } }
    public int GrowthSupplementCost { get { return getInt("growth_supplement_cost", "value"); } }
    public int GrowthPromoterCost { get { return getInt("growth_promoter_cost", "value"); } }
    public int GrowthSupplementTime { get { return getInt("growth_supplement_time", "value"); } }
    public int GrowthMiniSupplementTime { get { return getInt("growth_mini_supplement_time", "value"); } }
    public int GrowthMiniSupplementSpawn { get { return getInt("growth_mini_supplement_spawn", "value"); } }
    public int SpiderSmallCoin { get { return getInt("spider_small_coin", "value"); } }
    public int SpiderBigCoin { get { return getInt("spider_big_coin", "value"); } }
    public int SpiderBigCash { get { return getInt("spider_big_cash", "value"); } }
    /// <summary>
    /// Illustration cost for the masters collection, separate from the per-mandrake illust_cost
    /// column of the mandrake table.
    /// </summary>
    public int MastersCollectionIllustCost { get { return getInt("masterscollection_illust_cost", "value"); } }


    public PreferenceDataModel()
        : base()
    {

    }

}
