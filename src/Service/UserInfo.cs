namespace Calvetix.XB.Epma.Service
{
	/// <summary>
	/// A user of the program.
	/// </summary>
	public class UserInfo
	{
		/// <summary>
		/// Initializes a user.
		/// </summary>
		/// <param name="name">The account name.</param>
		internal UserInfo(string name)
		{
			this.Name = name;
		}

		/// <summary>Gets the account name.</summary>
		public string Name { get; private set; }
	}
}
