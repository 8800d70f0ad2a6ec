namespace Calvetix.XB.Epma.Base
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Globalization;
	using System.Reflection;
	using System.Runtime.Serialization;
	using System.Xml;

	/// <summary>
	/// The base of every settings class: keeps the typed items that the nested <c>Item</c> enum declares,
	/// tracks changes, copies itself and saves and loads itself as XML.
	/// </summary>
	public class PropsBase
	{
		/// <summary>
		/// Used with DeclaredOnly in Fields, so that each class level gives its own public and
		/// private instance fields.
		/// </summary>
		private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		private readonly Type itemEnumType;
		private readonly string version;
		/// <summary>
		/// Both dictionaries are filled together in the constructor and hold the same keys, which
		/// are the enum member names.
		/// </summary>
		private readonly Dictionary<string, Type> itemTypes = new Dictionary<string, Type>();
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();
		/// <summary>
		/// Holds only this object's own changes; nested settings and lists keep their own flags,
		/// which Dirty combines.
		/// </summary>
		private bool dirty;

		/// <summary>
		/// Registers the items of the enum and gives each its start value.
		/// </summary>
		/// <param name="itemEnumType">The nested <c>Item</c> enum of the settings class.</param>
		/// <param name="version">The version written with the settings.</param>
		protected PropsBase(Type itemEnumType, string version)
		{
			this.itemEnumType = itemEnumType;
			this.version = version;
			// An enum's public static fields are its members; a member with neither attribute is
			// not an item, so NameOf rejects it.
			foreach (FieldInfo field in itemEnumType.GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				PropItemAttribute item = (PropItemAttribute)Attribute.GetCustomAttribute(field, typeof(PropItemAttribute));
				PropListAttribute list = (PropListAttribute)Attribute.GetCustomAttribute(field, typeof(PropListAttribute));
				if (item != null)
				{
					this.itemTypes[field.Name] = item.Type;
					// For example, an int item starts at 0, a bool item at false, a string item at
					// "" and a nested settings item as a new instance.
					this.values[field.Name] = StartValue(item.Type);
				}
				else if (list != null)
				{
					// Each list item starts as a new, empty PropsList of the declared entry type.
					Type listType = typeof(PropsList<>).MakeGenericType(list.Type);
					this.itemTypes[field.Name] = listType;
					this.values[field.Name] = Activator.CreateInstance(listType);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of an item.
		/// </summary>
		/// <param name="item">A member of the class's <c>Item</c> enum.</param>
		/// <exception cref="ArgumentException">The item is not one of this class, or the value is of another type.</exception>
		public object this[Enum item]
		{
			get
			{
				return this.values[this.NameOf(item)];
			}
			set
			{
				string name = this.NameOf(item);
				Type type = this.itemTypes[name];
				// An int item rejects null, while an int? item accepts both null and 5, because
				// Accepts tests the underlying type.
				if (!Accepts(type, value))
				{
					throw new ArgumentException(string.Format("{0}.{1} takes a {2}, not {3}.", this.GetType().Name, name, type.Name, value == null ? "null" : value.GetType().Name));
				}

				this.values[name] = value;
				// Any accepted write counts as a change, even one that stores the value already
				// held.
				this.dirty = true;
			}
		}

		/// <summary>
		/// Gets whether an item, a nested setting or a list entry has changed since construction, load or <see cref="ClearDirty"/>.
		/// </summary>
		public bool Dirty
		{
			get
			{
				if (this.dirty)
				{
					return true;
				}

				foreach (object value in this.values.Values)
				{
					PropsBase props = value as PropsBase;
					IPropsList list = value as IPropsList;
					if ((props != null && props.Dirty) || (list != null && list.Dirty))
					{
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Returns a deep copy of the settings.
		/// </summary>
		/// <param name="source">The settings to copy.</param>
		/// <returns>A new instance of the same class holding copies of every item.</returns>
		public static PropsBase Clone(PropsBase source)
		{
			if (source == null)
			{
				return null;
			}

			// The instance is built through its parameterless constructor, which may be
			// non-public; CopyTo then overwrites the start values, and its dirty marks are
			// cleared.
			PropsBase clone = (PropsBase)Activator.CreateInstance(source.GetType(), true);
			source.CopyTo(clone);
			clone.ClearDirty();
			return clone;
		}

		/// <summary>
		/// Marks the settings, their nested settings and lists unchanged.
		/// </summary>
		public void ClearDirty()
		{
			this.dirty = false;
			foreach (object value in this.values.Values)
			{
				PropsBase props = value as PropsBase;
				IPropsList list = value as IPropsList;
				if (props != null)
				{
					props.ClearDirty();
				}
				else if (list != null)
				{
					list.ClearDirty();
				}
			}
		}

		/// <summary>
		/// Copies every item deeply into another instance; nested settings are copied into the destination's own.
		/// </summary>
		/// <param name="dest">The settings that receive the copy.</param>
		public void CopyTo(PropsBase dest)
		{
			foreach (KeyValuePair<string, object> pair in this.values)
			{
				Type destType;
				// Copying into itself is skipped, because the list branch would clear each list
				// before reading its entries; items that the destination does not declare are also
				// skipped.
				if (dest == this || !dest.itemTypes.TryGetValue(pair.Key, out destType))
				{
					continue;
				}

				object destValue = dest.values[pair.Key];
				PropsBase props = pair.Value as PropsBase;
				IPropsList list = pair.Value as IPropsList;
				// A nested settings object of the same class is copied into the destination's
				// existing instance, so references to it stay valid.
				if (props != null && destValue != null && destValue.GetType() == props.GetType())
				{
					props.CopyTo((PropsBase)destValue);
				}
				else if (list != null && destValue is IPropsList)
				{
					IList destItems = ((IPropsList)destValue).Items;
					destItems.Clear();
					foreach (PropsBase entry in list.Items)
					{
						// Entries are cloned, so source and destination share no entry.
						destItems.Add(Clone(entry));
					}
				}
				else if (Accepts(destType, pair.Value))
				{
					// Other values are replaced only when the destination's item type accepts
					// them; anything else is skipped and does not mark the destination dirty.
					dest.values[pair.Key] = props != null ? Clone(props) : CopyValue(pair.Value);
				}
				else
				{
					continue;
				}

				dest.dirty = true;
			}
		}

		/// <summary>
		/// Reads the settings from an XML file written by <see cref="SaveAs"/>.
		/// </summary>
		/// <param name="path">The file.</param>
		public void Load(string path)
		{
			XmlDocument document = new XmlDocument();
			document.Load(path);
			// Only items that have an element in the file change; any other item keeps its current
			// value.
			this.ReadItems(document.DocumentElement);
			this.ClearDirty();
		}

		/// <summary>
		/// Writes the settings to an XML file.
		/// </summary>
		/// <param name="path">The file.</param>
		public void SaveAs(string path)
		{
			this.ToDocument().Save(path);
		}

		/// <summary>
		/// Reads the settings from the XML text written by <see cref="SaveXml"/>.
		/// </summary>
		/// <param name="xml">The XML text.</param>
		public void LoadXml(string xml)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(xml);
			this.ReadItems(document.DocumentElement);
			this.ClearDirty();
		}

		/// <summary>
		/// Writes the settings as XML text.
		/// </summary>
		/// <returns>The XML text.</returns>
		public string SaveXml()
		{
			return this.ToDocument().OuterXml;
		}

		private static bool Accepts(Type type, object value)
		{
			Type nullable = Nullable.GetUnderlyingType(type);
			return value == null ? !type.IsValueType || nullable != null : (nullable ?? type).IsInstanceOfType(value);
		}

		private static object StartValue(Type type)
		{
			if (type == typeof(string))
			{
				return string.Empty;
			}

			if (type.IsValueType || typeof(PropsBase).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) != null)
			{
				return Activator.CreateInstance(type, true);
			}

			return null;
		}

		private static object CopyValue(object value)
		{
			// Strings and value types are returned as the same object; only arrays and other
			// reference types are copied.
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum || value is Color || value is ValueType)
			{
				return value;
			}

			Array array = value as Array;
			if (array != null)
			{
				// Array.Clone copies only one level, so each element is replaced by its own copy.
				Array copyArray = (Array)array.Clone();
				for (int i = 0; i < copyArray.Length; i++)
				{
					copyArray.SetValue(CopyValue(array.GetValue(i)), i);
				}

				return copyArray;
			}

			// The copy is made without running a constructor; readonly fields are not listed by
			// Fields, so they keep their default values.
			object copy = FormatterServices.GetUninitializedObject(value.GetType());
			foreach (FieldInfo field in Fields(value.GetType()))
			{
				field.SetValue(copy, CopyValue(field.GetValue(value)));
			}

			return copy;
		}

		private static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(FieldFlags | BindingFlags.DeclaredOnly))
				{
					// Static and readonly fields are left out of copying, writing and reading
					// alike.
					if (!field.IsStatic && !field.IsInitOnly)
					{
						yield return field;
					}
				}
			}
		}

		private static string FieldName(FieldInfo field)
		{
			string name = field.Name;
			// A field named like <Width>suffix gives the name Width: end is 6, so Substring(1, 5)
			// is used.
			int end = name.IndexOf('>');
			return XmlConvert.EncodeLocalName(name.StartsWith("<") && end > 0 ? name.Substring(1, end - 1) : name);
		}

		private static void WriteValue(XmlElement element, object value)
		{
			PropsBase props = value as PropsBase;
			IPropsList list = value as IPropsList;
			if (value == null)
			{
				// Null is written as an attribute, so an empty string can still be stored as an
				// empty element.
				element.SetAttribute("null", "true");
			}
			else if (props != null)
			{
				props.WriteItems(element);
			}
			else if (list != null)
			{
				foreach (PropsBase entry in list.Items)
				{
					// Entries are named after their runtime class, but ReadValue ignores these
					// names and builds entries of the list's declared type.
					XmlElement child = element.OwnerDocument.CreateElement(XmlConvert.EncodeLocalName(entry.GetType().Name));
					entry.WriteItems(child);
					element.AppendChild(child);
				}
			}
			else if (value is Array)
			{
				foreach (object entry in (Array)value)
				{
					XmlElement child = element.OwnerDocument.CreateElement("Item");
					WriteValue(child, entry);
					element.AppendChild(child);
				}
			}
			else if (value is Color)
			{
				// Opaque red is written as FFFF0000; parsing reads this back as -65536, which
				// FromArgb turns into an unnamed color with the same ARGB value.
				element.InnerText = ((Color)value).ToArgb().ToString("X8", CultureInfo.InvariantCulture);
			}
			else if (value is double)
			{
				// The "R" format with the invariant culture reads back as the same double, with
				// "." as the decimal point on every machine.
				element.InnerText = ((double)value).ToString("R", CultureInfo.InvariantCulture);
			}
			else if (value is float)
			{
				element.InnerText = ((float)value).ToString("R", CultureInfo.InvariantCulture);
			}
			else if (value is DateTime)
			{
				element.InnerText = ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
			}
			else if (value is Enum || value is IConvertible)
			{
				element.InnerText = Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			else
			{
				foreach (FieldInfo field in Fields(value.GetType()))
				{
					XmlElement child = element.OwnerDocument.CreateElement(FieldName(field));
					WriteValue(child, field.GetValue(value));
					element.AppendChild(child);
				}
			}
		}

		private static object ReadValue(XmlElement element, Type type, object current)
		{
			// Null is checked before the text is used, so a null string item is told apart from
			// "".
			if (element.GetAttribute("null") == "true")
			{
				return null;
			}

			string text = element.InnerText;
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (typeof(PropsBase).IsAssignableFrom(type))
			{
				// A nested settings object is read into the current instance when there is one,
				// which keeps references to it valid.
				PropsBase props = (current as PropsBase) ?? (PropsBase)Activator.CreateInstance(type, true);
				props.ReadItems(element);
				return props;
			}

			// Lists are recognised by the current value, since an item that the constructor
			// registered as a list holds a PropsList; its generic argument gives the entry type.
			if (current is IPropsList)
			{
				IList items = ((IPropsList)current).Items;
				Type entryType = type.GetGenericArguments()[0];
				items.Clear();
				foreach (XmlNode node in element.ChildNodes)
				{
					// Text and comment nodes are skipped; only element children become entries.
					if (node is XmlElement)
					{
						PropsBase entry = (PropsBase)Activator.CreateInstance(entryType, true);
						entry.ReadItems((XmlElement)node);
						items.Add(entry);
					}
				}

				return current;
			}

			if (type.IsArray)
			{
				// Only direct children named Item are read, so the array length is their count.
				XmlNodeList nodes = element.SelectNodes("Item");
				Array array = Array.CreateInstance(type.GetElementType(), nodes.Count);
				for (int i = 0; i < nodes.Count; i++)
				{
					array.SetValue(ReadValue((XmlElement)nodes[i], type.GetElementType(), null), i);
				}

				return array;
			}

			if (type == typeof(Color))
			{
				return Color.FromArgb(int.Parse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
			}

			if (type.IsEnum)
			{
				// Enum.Parse takes the member name written by WriteValue, and it also accepts
				// numeric text.
				return Enum.Parse(type, text);
			}

			if (type == typeof(DateTime))
			{
				return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			}

			if (typeof(IConvertible).IsAssignableFrom(type))
			{
				// For example, "42" becomes 42 for an int item, and "True" becomes true for a bool
				// item.
				return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			}

			// The read starts from a copy of the current value, so the current object is not
			// changed; fields with no element keep the copied value.
			object value = current != null ? CopyValue(current) : FormatterServices.GetUninitializedObject(type);
			foreach (FieldInfo field in Fields(value.GetType()))
			{
				XmlElement child = element[FieldName(field)];
				if (child != null)
				{
					field.SetValue(value, ReadValue(child, field.FieldType, field.GetValue(value)));
				}
			}

			return value;
		}

		private string NameOf(Enum item)
		{
			// The enum type must match exactly; a cast number with no member, such as (Item)7,
			// gives the name "7" and is rejected.
			if (item == null || item.GetType() != this.itemEnumType || !this.itemTypes.ContainsKey(item.ToString()))
			{
				throw new ArgumentException(string.Format("{0} is not an item of {1}.", item, this.GetType().Name));
			}

			return item.ToString();
		}

		private XmlDocument ToDocument()
		{
			XmlDocument document = new XmlDocument();
			XmlElement root = document.CreateElement(XmlConvert.EncodeLocalName(this.GetType().Name));
			document.AppendChild(root);
			this.WriteItems(root);
			return document;
		}

		private void WriteItems(XmlElement element)
		{
			// The version is written on every settings element, including nested settings and list
			// entries, but reading never checks it.
			element.SetAttribute("version", this.version);
			foreach (KeyValuePair<string, object> pair in this.values)
			{
				XmlElement child = element.OwnerDocument.CreateElement(XmlConvert.EncodeLocalName(pair.Key));
				WriteValue(child, pair.Value);
				element.AppendChild(child);
			}
		}

		private void ReadItems(XmlElement element)
		{
			foreach (KeyValuePair<string, Type> pair in this.itemTypes)
			{
				// Elements that name no declared item are ignored. Values are stored directly,
				// without the indexer's type check or a dirty mark.
				XmlElement child = element[XmlConvert.EncodeLocalName(pair.Key)];
				if (child != null)
				{
					this.values[pair.Key] = ReadValue(child, pair.Value, this.values[pair.Key]);
				}
			}
		}
	}
}
