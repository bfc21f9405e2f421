/*
 * Holds one instance of each ALE call type in a fixed array exposed as ItemsSource. The array is
 * built once in the constructor and cannot be replaced from outside.
 */
namespace AvlF8101.F8101
{
	/// <summary>
	/// ALE CallTypes
	/// </summary>
	public class AleCallTypes
	{
		/// <summary>
		/// CallTypes
		/// </summary>
		public AleCallTypes()
		{
			ItemsSource = new IAleCallType[]
				{
					new Individual(),
					new NetCall(),
					new IndividualAmd(),
					new NetAmd(),
					new Sounding(),
					new IndividualUpdateLqa(),
					new NetUpdateLqa(),
					new UnlinkIndividualAmd(),
					new UnlinkNetAmd(),
				};
		}

		public IAleCallType[] ItemsSource { get; private set; }
	}
}
