namespace Calvetix.XB.Epma.Service
{
	using System;

	/// <summary>
	/// The base of a service that the program reaches through one shared instance,
	/// <see cref="Provider"/>, made on first use.
	/// </summary>
	/// <typeparam name="T">The service class itself; it has a parameterless constructor, public or not.</typeparam>
	public class ServiceBase<T> where T : ServiceBase<T>
	{
		private static readonly Lazy<T> provider = new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), true));

		/// <summary>
		/// Gets the shared instance of the service, making it on first use.
		/// </summary>
		public static T Provider
		{
			get { return provider.Value; }
		}
	}
}
