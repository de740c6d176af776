/*
 * Calls an action on each node of an XmlNodeList in turn, cast to T.
 */
using System;
using System.Xml;

namespace Offworld.SystemCore
{
	public static class XmlNodeListExtensions
	{
		public static void ForEach<T>(this XmlNodeList nodes, Action<T> action) where T : XmlNode
		{
			foreach (XmlNode node in nodes)
			{
				// A node that is not a T throws InvalidCastException.
				action((T)node);
			}
		}
	}
}
