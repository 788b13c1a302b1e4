/*
 * Typed accessors over mandrake table rows, with IDs starting at 1. The indexer only sets the
 * shared ID and returns this same object, so db[1] and db[2] are one instance and every property
 * reads the last row selected.
 */
using UnityEngine;
using System.Collections.Generic;
using Syderex.DataModel;

public class MandrakeDataModel : OwlDataModel {

    public int ID;

    public MandrakeDataModel()
        :base()
    {

    }

    public int CategoryID { get { return getInt(ID, "category_id"); } }
    public string CategoryName { get { return getString(ID, "category_name"); } }
    public string CharacterName { get { return getString(ID, "character_name"); } }
    public string IconNormal { get { return getString(ID, "icon_normal"); } }
    public string IconRare { get { return getString(ID, "icon_rare"); } }
    public string IconMaster { get { return getString(ID, "icon_master"); } }
    public string CharacterNormal { get { return getString(ID, "character_normal"); } }
    public string CharacterRare { get { return getString(ID, "character_rare"); } }
    public int Prob { get { return getInt(ID, "prob"); } }
    public int CoinValFirst { get { return getInt(ID, "coin_val_first"); } }
    public int CoinVal { get { return getInt(ID, "coin_val"); } }
    public int CoinValRare { get { return getInt(ID, "coin_val_rare"); } }
    public int RareProb { get { return getInt(ID, "rare_prob"); } }
    public int RareCount { get { return getInt(ID, "rare_count"); } }
    public int MasterCount { get { return getInt(ID, "master_count"); } }
    public string Illust { get { return getString(ID, "illust"); } }
    public string IllustIcon { get { return getString(ID, "illust_icon"); } }
    public int IllustCost { get { return getInt(ID, "illust_cost"); } }
    public string Illustrator { get { return getString(ID, "illustrator"); } }
    public string Voice { get { return getString(ID, "voice"); } }
    public string DescText { get { return getString(ID, "desc_text"); } }
    
    /// <summary>
    /// Number of rows, used by SubSet as the highest row ID to visit.
    /// </summary>
    public int DataCount { get { return getDataCount(); } }

    public MandrakeDataModel this[int id]
    {
        get
        {
            this.ID = id;
            return this;
        }
    }

    /// <summary>
    /// Collects the row IDs whose CategoryID matches by walking rows 1 to DataCount; since m is
    /// this, ID equals i + 1 when added. Returns null, after logging the category, when nothing
    /// matches, and leaves ID on the last row, which affects later property reads made without the
    /// indexer.
    /// </summary>
    public int[] SubSet(int category_id)
    {
        List<int> sub_set = new List<int>();
        for (int i = 0; i < DataCount; i++)
        {
            MandrakeDataModel m = this[i+1];
            if (m.CategoryID == category_id)
            {
                sub_set.Add(ID);
            }
        }
        if (sub_set.Count > 0)
        {
            return sub_set.ToArray();
        }
        else
        {
            Debug.Log(string.Format("catid:{0}", category_id));
            return null;
        }
    }

}
