/*
 * Exposes one event row's icon, type and text. The indexer just sets the shared ID and returns the
 * same instance, so every property read uses the last index given.
 */
using UnityEngine;
using Syderex.DataModel;

public class EventDataModel : OwlDataModel {

    public int ID;

	public EventDataModel()
        :base()
	{

    }

    public string Icon { get { return getString(ID, "icon"); } }
    public string Type { get { return getString(ID, "type"); } }
    public string Text { get { return getString(ID, "text"); } }
    public int DataCount { get { return getDataCount(); } }

    public EventDataModel this[int id]
    {
        get
        {
            this.ID = id;
            return this;
        }
    }

}
