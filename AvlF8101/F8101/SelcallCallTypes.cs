/*
 * Holds one instance of each SelCAL call type in a fixed array exposed as ItemsSource, built once
 * in the constructor and read-only from outside.
 */
namespace AvlF8101.F8101
{
	/// <summary>
	/// SelCAL CallTypes
	/// </summary>
	public class SelcallCallTypes
	{
		/// <summary>
		/// CallTypes
		/// </summary>
		public SelcallCallTypes()
		{
			ItemsSource = new ISelcallCallType[]
				{
					new Selective(),
					new Phone(),
					new Message(),
					new SendPosition(),
					new GetPosition(),
					new GetStatus(),
					new Emergency(),
					new ChannelTest(),
					new Stun(),
				};
		}

		public ISelcallCallType[] ItemsSource { get; private set; }
	}
}
