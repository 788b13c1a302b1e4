/*
 * Resolves a localized string by row name, reading the column text_<code> for the selected locale.
 */
using UnityEngine;
using Syderex.DataModel;

public class LocaleDataModel : OwlDataModel {

    public enum LocaleCodeTraits
    {
        Default,
        koKR,
        jaJP,
        enUS
    }

    public LocaleCodeTraits LocaleCode;

	public LocaleDataModel()
        :base()
	{

    }

    /// <summary>
    /// Default reads the koKR column, while enUS reads text_enUS; a null or empty result returns
    /// the key itself.
    /// </summary>
    public string this[string named_id]
    {
        get
        {
            string text = named_id;
            if (LocaleCode == LocaleCodeTraits.Default)
            {
                text = getString(named_id, string.Format("text_{0}", LocaleCodeTraits.koKR.ToString()));
            }
            else
            {
                text = getString(named_id, string.Format("text_{0}", LocaleCode.ToString()));
            }
            return string.IsNullOrEmpty(text) ? named_id : text;
        }
    }

}
