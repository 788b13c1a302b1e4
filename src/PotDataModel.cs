/*
 * Reads per-pot settings (seed count, category, unlock cost, probability and growth time range)
 * from the row chosen through the indexer, which sets the shared ID and returns this same
 * instance.
 */
using UnityEngine;
using Syderex.DataModel;

public class PotDataModel : OwlDataModel {

    public int ID;

	public PotDataModel()
        :base()
	{

    }

    public int SeedNum { get { return getInt(ID, "seed_num"); } }
    public int Category { get { return getInt(ID, "category"); } }
    public int UnlockCost { get { return getInt(ID, "unlock_cost"); } }
    public int Prob { get { return getInt(ID, "prob"); } }
    public int GrowTimeMin { get { return getInt(ID, "grow_time_min"); } }
    public int GrowTimeMax { get { return getInt(ID, "grow_time_max"); } }
    public int DataCount { get { return getDataCount(); } }

    public PotDataModel this[int id]
    {
        get
        {
            this.ID = id;
            return this;
        }
    }

}
