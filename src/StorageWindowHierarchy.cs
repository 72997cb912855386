/*
 * Holds the storage window's backpack and storage tables, description and titles.
 */
using UnityEngine;

public class StorageWindowHierarchy: MonoBehaviour {
	public UITable BackpackContentsTable;
	public UITable StorageContentsTable;
	public UILabel DescriptionLabel;
	public UILabel BackpackTitle;
	public UILabel StorageTitle;
}
