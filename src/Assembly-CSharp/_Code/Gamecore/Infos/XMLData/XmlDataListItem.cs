/*
 * Holds one list of infos for a named XML file and fills it in two passes: ReadTypes lets the
 * supplied delegate create entries and remembers the zType of each added node, then ReadData
 * resolves each node's zType to an index through getType and reads its fields into that entry. The
 * list is shared with the caller through the ref argument, so clearing it here also empties the
 * caller's list.
 */
using Offworld.SystemCore;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Offworld.GameCore
{
	public class XmlDataListItem<T> : XmlDataListItemBase where T : InfoBase, new()
	{
		public delegate void readTypesDelegate(XmlNodeList nodes, List<T> infos, HashSet<string> removedTypes, bool isAddedType);

		private string fileName;
		private List<T> infos;
		private HashSet<String> addedTypes;

		private readTypesDelegate readTypesFunc;

		public XmlDataListItem(string fileName, readTypesDelegate readTypesFunc, ref List<T> output)
		{
			this.fileName = fileName;
			this.readTypesFunc = readTypesFunc;

			if(output == null)
			{
				output = new List<T>();
			}

			this.infos = output;
			this.addedTypes = new HashSet<String>();
		}

		public string GetFileName()
		{
			return fileName;
		}

		public void ClearTypes()
		{
			this.infos.Clear();
			this.addedTypes.Clear();
		}

		public void ReadTypes(XmlNodeList nodes, bool isAddedType, HashSet<String> removedTypes)
		{
			this.readTypesFunc(nodes, this.infos, removedTypes, isAddedType);

			if (isAddedType)
			{//if data to add remember the names for later
				nodes.ForEach<XmlNode>(node => { this.addedTypes.Add(node["zType"].InnerText); });
			}
		}

		public void ReadData(XmlNodeList nodes, Infos infosClass, bool isAddedData, HashSet<String> removedTypes)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				String zType = nodes[i]["zType"].InnerText;
				// Added types take their fields only from added data, so a non-added node naming
				// an added type is skipped, as is any removed type.
				if ( removedTypes.Contains(zType) || !isAddedData && this.addedTypes.Contains(zType) )
				{//if removed types contain type OR its data change and added types contain this type continue
					continue;
				}
				int id = infosClass.getType<int>(zType);
				this.infos[id].ReadData(nodes[i], infosClass);
				this.infos[id].UpdateReferences(infosClass);
			}
		}

	}
}
