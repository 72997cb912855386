/*
 * Serializable root holding a path and an array of message descriptions.
 */
using System;

[Serializable]
public class MessagesData{
	public string path;
	public MessageData[] messages;
}
