namespace XnLib
{
	/// <summary>
	/// generic singleton class implimentation
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public abstract class XnSingleton<T> where T : class, new()
	{
		/// <summary>
		/// There is one field per closed type T, shared by every subclass using that T.
		/// </summary>
		private static T m_instance;

		protected XnSingleton()
		{
			// Every construction replaces the shared instance, so Instance returns the most
			// recently built T.
			m_instance = this as T;
		}


		/// <summary>
		/// property that returns the instance of a singleton 
		/// of type T
		/// </summary>
		public static T Instance
		{
			get
			{
				// check if the instance is null
				// if so then create and assign it!
				if (m_instance == null)
					m_instance = new T();

				return m_instance;
			}
		}
	}

}
