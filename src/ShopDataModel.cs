/*
 * Accessors for shop item rows: icon, description, cost and value read as floats, item type and an
 * in-app purchase id. The indexer sets the shared ID and returns the same instance.
 */
using UnityEngine;
using Syderex.DataModel;

public class ShopDataModel : OwlDataModel {

    public int ID;

	public ShopDataModel()
        :base()
	{

    }

    public string Icon { get { return getString(ID, "icon"); } }
    public string DescText { get { return getString(ID, "desc_text"); } }
    public float Cost { get { return getFloat(ID, "cost"); } }
    public float Value { get { return getFloat(ID, "value"); } }
    public int ItemType { get { return getInt(ID, "item_type"); } }
    public string IAPID { get { return getString(ID, "iap_id"); } }

    public int DataCount { get { return getDataCount(); } }

    public ShopDataModel this[int id]
    {
        get
        {
            this.ID = id;
            return this;
        }
    }

}
