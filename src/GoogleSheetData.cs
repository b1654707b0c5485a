/*
 * Stores a localization sheet as a flat list of cells, each holding a value, a row and a column,
 * and answers lookups by scanning that list in order. Only cells that come after the matching
 * header cell in list order are matched.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoogleSheetData : ScriptableObject
{
	private string currentLanguage;
	public List<GoogleData> data = new List<GoogleData>();

	public GoogleSheetData(){}

	public string CurrentLanguage{
		get{return currentLanguage;} 
		set{currentLanguage = value;}
	}

	/// <summary>
	/// If several cells equal column, each later match retargets the scan, and values collected
	/// before it stay in the result.
	/// </summary>
	public string[] GetValuesByColumn(string column){
		List<string> tempList = new List<string>();
		int targetColumn = 0;

		foreach (GoogleData gdi in data) {
			if(gdi.value == column){
				targetColumn = gdi.column;
			}else if(gdi.column == targetColumn){
				tempList.Add(gdi.value);
			}
		}

		return tempList.ToArray();
	}
	
	public string[] GetValuesByRow(string row){
		List<string> tempList = new List<string>();
		int targetRow = 0;
		
		foreach (GoogleData gdi in data) {
			if(gdi.value == row){
				targetRow = gdi.row;
			}else if(gdi.row == targetRow){
				tempList.Add(gdi.value);
			}
		}
		
		return tempList.ToArray();
	}

	/// <summary>
	/// Cells equal to the current language or to the tag set the target column or row and are
	/// skipped. The first later cell at that intersection is returned, or string.Empty if there is
	/// none.
	/// </summary>
	public string GetLocValue(string tag){
		string returnVal = string.Empty;
		int tag_column = 0;
		int tag_row = 0;

		foreach (GoogleData gdi in data) {
			if(gdi.value == currentLanguage){
				tag_column = gdi.column;
				continue;
			}

			if(gdi.value == tag){
				tag_row = gdi.row;
				continue;
			}

			if(gdi.row == tag_row && gdi.column == tag_column){
				returnVal = gdi.value;
				break;
			}
		}
		
		return returnVal;
	}
}
