/*
 * Loads the GoogleSheetData asset named sheetData from Resources and sets its language; LoadData
 * reports whether the load succeeded and must run before SetLanguage or any use of SheetData.
 */
using UnityEngine;

public class GoogleSheetController : MonoBehaviour
{
	private GoogleSheetData sheetData;

	public GoogleSheetData SheetData{ get{ return this.sheetData; }}

	public bool LoadData(){
		bool returnVal = false;

		this.sheetData = Resources.Load ("sheetData") as GoogleSheetData;

		if (this.sheetData != null) {
			returnVal = true;
		}

		return returnVal;
	}

	public void SetLanguage(string language){
		this.sheetData.CurrentLanguage = language;
	}
}
