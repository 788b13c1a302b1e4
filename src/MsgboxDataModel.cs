/*
 * Accessors for message box rows: type, description and two button labels. Selecting a row through
 * the indexer changes ID on this single shared instance.
 */
using UnityEngine;
using Syderex.DataModel;

public class MsgboxDataModel : OwlDataModel {

    public int ID;

	public MsgboxDataModel()
        :base()
	{

    }

    public int Type { get { return getInt(ID, "type"); } }
    public string DescText { get { return getString(ID, "desc_text"); } }
    public string Btn1Text { get { return getString(ID, "btn1_text"); } }
    public string Btn2Text { get { return getString(ID, "btn2_text"); } }

    public MsgboxDataModel this[int id]
    {
        get
        {
            this.ID = id;
            return this;
        }
    }

}
