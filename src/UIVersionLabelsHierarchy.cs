/*
 * Holds labels for versions, online status, instance and user ids, plus their panel and table.
 */
using UnityEngine;

public class UIVersionLabelsHierarchy : MonoBehaviour {
	public UILabel releaseVersion;
	public UILabel developVersion;
	public UILabel deployVersionLocal;
	public UILabel deployVersionServer;
	public UILabel onilneStatus;
	public UILabel instanceId;
	public UILabel userId;
	public UIPanel panel;
	public UITable table;
}
