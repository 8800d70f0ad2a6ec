namespace Calvetix.XB.Epma.Base
{
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// A list item of a <see cref="PropsBase"/>: its changes mark the owner dirty.
	/// </summary>
	/// <typeparam name="T">The settings type of the entries.</typeparam>
	public class PropsList<T> : IPropsList, IEnumerable<T> where T : PropsBase
	{
		private readonly List<T> items = new List<T>();
		private bool dirty;

		/// <summary>Gets the number of entries.</summary>
		public int Count
		{
			get { return this.items.Count; }
		}

		/// <summary>Gets the entry at the index.</summary>
		/// <param name="index">The index of the entry.</param>
		public T this[int index]
		{
			get { return this.items[index]; }
		}

		/// <summary>Adds an entry at the end.</summary>
		/// <param name="item">The entry.</param>
		public void Add(T item)
		{
			this.items.Add(item);
			this.dirty = true;
		}

		/// <summary>Inserts an entry at the index.</summary>
		/// <param name="index">The index.</param>
		/// <param name="item">The entry.</param>
		public void Insert(int index, T item)
		{
			this.items.Insert(index, item);
			this.dirty = true;
		}

		/// <summary>Removes an entry.</summary>
		/// <param name="item">The entry.</param>
		public void Remove(T item)
		{
			if (this.items.Remove(item))
			{
				this.dirty = true;
			}
		}

		/// <summary>Removes every entry.</summary>
		public void Clear()
		{
			this.dirty |= this.items.Count > 0;
			this.items.Clear();
		}

		/// <summary>Enumerates the entries.</summary>
		public IEnumerator<T> GetEnumerator()
		{
			return this.items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.items.GetEnumerator();
		}

		bool IPropsList.Dirty
		{
			get { return this.dirty || this.items.Exists(item => item != null && item.Dirty); }
		}

		void IPropsList.ClearDirty()
		{
			this.dirty = false;
			this.items.ForEach(item => { if (item != null) item.ClearDirty(); });
		}

		IList IPropsList.Items
		{
			get { return this.items; }
		}
	}

	/// <summary>
	/// The untyped view of a <see cref="PropsList{T}"/> that <see cref="PropsBase"/> walks.
	/// </summary>
	internal interface IPropsList
	{
		bool Dirty { get; }

		void ClearDirty();

		IList Items { get; }
	}
}
