/*
 * Describes tutorial steps row by row: message and guide positions, whether the guide shows, a UI
 * state, icon and text. The indexer points this single instance at a step, and DataCount gives the
 * number of rows.
 */
using UnityEngine;
using Syderex.DataModel;

public class TutorialDataModel : OwlDataModel {

    public int ID;

	public TutorialDataModel()
        :base()
	{

    }

    public int Type { get { return getInt(ID, "type"); } }
    public float MsgPosX { get { return getFloat(ID, "msg_pos_x"); } }
    public float MsgPosY { get { return getFloat(ID, "msg_pos_y"); } }
    /// <summary>
    /// The guide positions below are read regardless of this flag.
    /// </summary>
    public bool UseGuide { get { return getBool(ID, "use_guide"); } }
    public float GuidePosX { get { return getFloat(ID, "guide_pos_x"); } }
    public float GuidePosY { get { return getFloat(ID, "guide_pos_y"); } }
    public int UIState { get { return getInt(ID, "ui_state"); } }
    public string Icon { get { return getString(ID, "icon"); } }
    public string Text { get { return getString(ID, "text"); } }

    public int DataCount { get { return getDataCount(); } }

    public TutorialDataModel this[int id]
    {
        get
        {
            this.ID = id;
            return this;
        }
    }

}
