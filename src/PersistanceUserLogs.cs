/*
 * Serializable record holding the last crash text and its log file path.
 */
using UnityEngine;
using SolleTo.Utils;
using EvriNex;
using SolleTo;
using EvriNex.Models;
using System;

[Serializable]
public class PersistanceUserLogs
{
	public string fileLog = string.Empty;
	public string crashLog = string.Empty;
}
