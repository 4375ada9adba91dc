/*
 * Keeps the UITable filled with number copies of element, named element00, element01 and so on,
 * and repositions the table after each change. refresh clears everything when element is missing
 * or number is zero, restarts the list when element changes, then adds or destroys trailing
 * copies. In the editor it runs every frame; in play it runs on Awake only when refreshOnAwake is
 * set.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * @brief Dynamic NGUI Table
 * - when used with the prefab, call refresh() once to update it
 * - when used in editor directly, it is possible to show in Editor Player Mode
 */
[RequireComponent(typeof(UITable))]
[ExecuteInEditMode]
public class DynamicTable : MonoBehaviour {

	private const string NAME_PREFIX = "element";
	public GameObject element;
	public bool refreshOnAwake = false;
	public int number = 1;
	[HideInInspector]
	public List<GameObject> elementsList = new List<GameObject>();
	private UITable uiTable;
	private bool isPrefab = false;
	private GameObject firstElement;

	void Awake(){
		if(refreshOnAwake)
			refresh();
	}

	void Update(){
		if(!Application.isPlaying)
			refresh();
	}

	public void refresh(){
		if(uiTable == null)
			uiTable = gameObject.GetComponent<UITable>();
		if(element == null || number == 0){
			if(elementsList.Count > 0){
				// Index 0 is skipped when element is the table's own child, because that entry is
				// the element itself and must survive.
				for(int i = isPrefab ? 0 : 1; i < elementsList.Count; i++){
					DestroyImmediate(elementsList[i]);
				}
				elementsList = new List<GameObject>();
				if(uiTable != null)
					uiTable.Reposition();
			}
			firstElement = null;
			return;
		}

		if(firstElement != element){
			firstElement = element;
			for(int i = isPrefab ? 0 : 1; i < elementsList.Count; i++){
				DestroyImmediate(elementsList[i]);
			}
			elementsList = new List<GameObject>();
			isPrefab = false;
			// An element not parented to this table is treated as a prefab and copied, which
			// leaves the source object untouched.
			if(element.transform.parent != transform){
				isPrefab = true;
				GameObject currentElement = NGUITools.AddChild(gameObject, element);
				currentElement.name = NAME_PREFIX + "00";
				elementsList.Add(currentElement);
			}
			else{
				element.name = NAME_PREFIX + "00";
				elementsList.Add(element);
			}
			if(uiTable != null)
				uiTable.Reposition();
		}

		if(elementsList.Count < number){
			for(int i = elementsList.Count; i < number; i++){
				GameObject currentElement = NGUITools.AddChild(gameObject, element);
				currentElement.name = NAME_PREFIX + i.ToString("00");
				elementsList.Add(currentElement);
			}
			if(uiTable != null)
				uiTable.Reposition();
		}
		else if(elementsList.Count > number){
			// With number 2 and five entries, indices 2 to 4 are destroyed, then RemoveRange(2, 3)
			// drops them from the list.
			for(int i = number; i < elementsList.Count; i++){
				DestroyImmediate(elementsList[i]);
			}
			elementsList.RemoveRange(number, elementsList.Count - number);
			if(uiTable != null)
				uiTable.Reposition();
		}
	}
}
