/*
 * Serializable description of one message: a name plus its field list.
 */
using System;

[Serializable]
public class MessageData{
	public string name;
	public MessageFieldData[] fields;
}
