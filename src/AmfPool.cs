/*
 * Hands out and takes back pooled AmfObject instances, with one pool per type string. Getting goes
 * through GetOrSet, but releasing indexes the dictionary directly, so releasing an unseen type
 * throws KeyNotFoundException.
 */
using System.Collections.Generic;
using Interlace.Amf;

public static class AmfPool {
	public static void ReleaseTypedAmfObject(string type, AmfObject amfObject)
	{
		amfPool_[type].Release(amfObject);
	}

	public static AmfObject GetTypedAmfObject(string type)
	{
		return amfPool_.GetOrSet(type).Get();
	}

	private static readonly Dictionary<string, ThreadObjectPool<AmfObject>> amfPool_ = new Dictionary<string, ThreadObjectPool<AmfObject>>();
}
