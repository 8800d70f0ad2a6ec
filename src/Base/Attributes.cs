namespace Calvetix.XB.Epma.Base
{
	using System;

	/// <summary>
	/// Marks a class whose items are kept by <see cref="PropsBase"/>.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class PropsClassAttribute : Attribute
	{
	}

	/// <summary>
	/// Marks the nested <c>Item</c> enum that names the items of a settings class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Enum, Inherited = false)]
	public sealed class PropsEnumAttribute : Attribute
	{
	}

	/// <summary>
	/// Declares an item that holds one value of the given type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = false)]
	public sealed class PropItemAttribute : Attribute
	{
		/// <summary>
		/// Initializes the attribute with the type of the item's value.
		/// </summary>
		/// <param name="type">The type of the value.</param>
		public PropItemAttribute(Type type)
		{
			this.Type = type;
		}

		/// <summary>Gets the type of the item's value.</summary>
		public Type Type { get; private set; }
	}

	/// <summary>
	/// Declares an item that holds a <see cref="PropsList{T}"/> of the given type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = false)]
	public sealed class PropListAttribute : Attribute
	{
		/// <summary>
		/// Initializes the attribute with the type of the list's entries.
		/// </summary>
		/// <param name="type">The type of the entries.</param>
		public PropListAttribute(Type type)
		{
			this.Type = type;
		}

		/// <summary>Gets the type of the list's entries.</summary>
		public Type Type { get; private set; }
	}

	/// <summary>
	/// Constants shared by the program.
	/// </summary>
	public static class Constants
	{
		/// <summary>The font used when no other is set.</summary>
		public const string DEFAULTFONT = "Arial";
	}
}
