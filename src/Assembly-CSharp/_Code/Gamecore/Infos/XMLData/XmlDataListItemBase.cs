/*
 * Contract for a data list from one file: clearing its types, and reading type names and entry
 * data from XML nodes.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Offworld.GameCore
{
	public interface XmlDataListItemBase
	{
		string GetFileName();
		void ClearTypes();
		void ReadTypes(XmlNodeList nodes, bool isAddedType, HashSet<String> removedTypes);
		void ReadData(XmlNodeList nodes, Infos infosClass, bool isAddedData, HashSet<String> removedTypes);
	}
}
