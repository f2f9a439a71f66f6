/*
 * Represents the root of a task tree that is stored as XML and holds an ordered collection of IAR
 * items, each containing nested image processing tool items. The collection lives in the inherited
 * _params map under the key "iartreeitem", and RefKey is mirrored into a document attribute.
 * Recursive helpers count the nested tools and link each tool item to its parent. Serialization
 * writes every IAR item into its own element, and equality compares RefKey and the items position
 * by position.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;
using DomainObjects.Helpers;


namespace DomainObjects.PluginObjects.ATT
{

	public class AbstractTaskTree : DomainObjectBase, IAbstractTaskTreeType, IParamChangedNotificatorObject, IEquatable<AbstractTaskTree>, ITreeItem
	{
		private static readonly string _className = typeof(AbstractTaskTree).Name.ToLower();

		/// <summary>
		/// The counter is static, so every instance shares it; GetIptsCount resets it only when
		/// called without an item.
		/// </summary>
		private static int _iptItemsCount;
		private int _refKey;

		#region Constructors

		public AbstractTaskTree(string name, IExtendedXmlDocument doc, System.Xml.Schema.XmlSchema schema)
			: base(name, doc, schema)
		{
		}
		#endregion

		#region ATT Properties

		public ObservableCollection<IIarTreeItemType> IarTreeItems
		{
			// The value is read with `as`, so an entry of another type yields null rather than an
			// exception.
			get { return _params["iartreeitem"] as ObservableCollection<IIarTreeItemType>; }
			set { _params["iartreeitem"] = value; }
		}

		public ObservableCollection<IIarTreeItemType> ChildItems
		{
			get { return IarTreeItems; }
		}

		public ObservableCollection<IImageProcessingToolType> ImageProcessingTools
		{
			get
			{
				// With no IAR items, or no tool children, this returns null instead of an empty
				// collection.
				if (IarTreeItems == null || !IarTreeItems.Any())
				{
					return null;
				}
				if (!IarTreeItems.SelectMany(i => i.ChildItems).Cast<ImageProcessingToolTreeItem>().Any())
				{
					return null;
				}
				return getIpts().ToObservableCollection();
			}
		}

		public IEnumerable<IImageProcessingToolTreeItemType> ImageProcessingToolTreeItems
		{
			get
			{
				if (IarTreeItems == null || !IarTreeItems.Any())
				{
					return null;
				}
				return IarTreeItems.SelectMany(i => i.ChildItems).Cast<ImageProcessingToolTreeItem>();
			}
		}

		public int RefKey
		{
			get { return _refKey; }
			set
			{
				// The attribute is removed before it is set again, so the document holds one
				// current "paramRefKey" value; the getter reads only the field.
				RemoveAttribute("paramRefKey");
				_refKey = value;
				SetAttribute("paramRefKey", value.ToString());
			}
		}

		public string ItemName
		{
			get { return "Image Processing"; }
		}

		#endregion

		#region Private Methods

		private IEnumerable<IImageProcessingToolType> getIpts()
		{
			// Only the direct children of each IAR item are taken here; deeper tool items are not
			// included.
			var allIpts = IarTreeItems.SelectMany(i => i.ChildItems).Cast<IImageProcessingToolTreeItemType>().Select(p => p.ImageProcessingTool);
			var diffIptByParamId = allIpts.GroupBy(i => i.ParamId);

			// Keeps the first tool for each ParamId, in traversal order. For example, if tools
			// with ParamIds 5, 7 and 5 are found, the result holds the first 5 and the 7.
			return diffIptByParamId.Select(item => item.First());
		}

		/// <summary>
		/// Gets the number of all available settings panels from a (plugin) item.
		/// The item itself can be a direct settings panel or contain (indirect ...) at least one settings panel.
		/// </summary>
		public int GetIptsCount(IAbstractTreeItem item = null)
		{
			//recursive call of the method itself,
			if (item == null)
			{
				// Only the outer call resets and returns the count; nested calls add to the shared
				// field and return 0. For example, one IAR item with two tools, one of which has a
				// child, gives 3.
				_iptItemsCount = 0;
				foreach (IIarTreeItemType iarTreeItem in IarTreeItems)
				{
					foreach (IImageProcessingToolTreeItemType item2 in iarTreeItem.ChildItems)
					{
						_iptItemsCount++;
						//call itself to get the number of children
						GetIptsCount(item2);
					}
				}
				return _iptItemsCount;
			}
			foreach (IImageProcessingToolTreeItemType item1 in item.ChildItems)
			{
				_iptItemsCount++;
				//call itself to get the number of children
				GetIptsCount(item1);
			}
			return 0;
		}

		/// <summary>
		/// recusively calculates the number of available image processing tools.
		/// </summary>
		/// <param name="item">the parent tree item</param>
		/// <returns>the number of tools.</returns>
		public int GetIarToolsCount(IAbstractTreeItem item)
		{
			int count = 0;
			// Counts the descendants of item but not item itself. For example, two children that
			// each have one child give 4.
			foreach(IImageProcessingToolTreeItemType ipt in item.ChildItems)
			{
				count++;
				count += GetIarToolsCount(ipt);
			}
			return count;
		}

		/// <summary>
		/// links all hierarchy levels in IarTreeItems to their parent
		/// </summary>
		public void ManageTreeItemsHierarchy()
		{
			foreach (IIarTreeItemType iarTreeItem in IarTreeItems)
			{
				foreach (IImageProcessingToolTreeItemType subchildTreeItem in (iarTreeItem as IarTreeItem).IptTreeItems)
				{
					ManageIptHierarchy(subchildTreeItem, iarTreeItem);
				}
			}
		}

		private void ManageIptHierarchy(IImageProcessingToolTreeItemType ipt, IAbstractTreeItem abstractTreeItem)
		{
			// Top-level tools get their IAR item as parent, and deeper tools get the enclosing
			// tool.
			ipt.AddParent(abstractTreeItem, false);

			foreach (IImageProcessingToolTreeItemType subchildTreeItem in (ipt as ImageProcessingToolTreeItem).IptTreeItems)
			{
				ManageIptHierarchy(subchildTreeItem, ipt);
			}
		}

		#endregion

		#region IXmlConvertible Members

		protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
		{
			serializeIarTreeItem(xmlDoc, element);
			//return true to enter non-auto serialization mode
			return false;
		}

		protected override string GetXsdTypeName()
		{
			return "abstractTaskTreeType";
		}

		protected override string GetElementName()
		{
			return "";
		}

		private void serializeIarTreeItem(XmlDocument xmlDoc, XmlElement abstractTaskTreeElement)
		{
			foreach (IarTreeItem iarTreeItem in IarTreeItems)
			{
				// Each IAR item is wrapped in its own "iartreeitem" element, and the elements are
				// appended in collection order.
				var iarTreeItemElement = xmlDoc.CreateElement("iartreeitem");
				Serialize(xmlDoc, iarTreeItemElement, iarTreeItem);
				abstractTaskTreeElement.AppendChild(iarTreeItemElement);
			}
		}

		protected override bool ValidateInputXml(XmlElement element)
		{
			// The element's local name must equal the class name in lowercase.
			if (element == null || element.LocalName != _className) return false;
			return true;
		}
		#endregion

		public bool Equals(AbstractTaskTree other)
		{
			if (other == null) return false;

			bool returner = (this.RefKey == other.RefKey);

			// A differing item count ends the comparison at once. Otherwise items are compared by
			// index, so the same items in another order are unequal.
			if (this.IarTreeItems.Count != other.IarTreeItems.Count) return false;

			bool internalEquals = true;
			// prüft die internen Eigenschaften auf Übereinstimmung
			for (int i = 0; i < this.IarTreeItems.Count; i++)
			{
				internalEquals &= this.IarTreeItems[i].Equals(other.IarTreeItems[i]);
			}

			//alle Parameter müssen übereinstimmen
			returner &= internalEquals;

			return returner;
		}
	}
}
