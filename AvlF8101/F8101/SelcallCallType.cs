using System.Linq;
using System.Text;

namespace AvlF8101.F8101
{
		/// <summary>
		/// SelcallCallType
		/// </summary>
		public abstract class SelcallCallType : ISelcallCallType
		{
			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="phone"></param>
			/// <param name="pin"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public abstract byte[] MakeCommand(string id, string phone, string pin, string message);

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Packs decimal digits two per byte, high nibble first, into a fixed 5-byte field; unused
        /// nibbles stay 0xF. "123" gives 12 3F FF FF FF.
        /// </summary>
        protected byte[] toBcd(string id)
			{
				// The field holds at most 10 digits; an 11th digit would index past the array and
				// throw.
				byte[] data = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
				for (int i = 0; i < id.Length; i++)
				{
					// Assumes digits '0' to '9'; any other character yields a value outside 0 to 9
					// that corrupts the nibble or spills into the neighbour.
					byte code = (byte)(id[i] - '0');
					if (i % 2 == 0)
					{
						// Clearing the high nibble before adding keeps the low 0xF filler intact
						// for an odd-length id.
						data[i / 2] &= 0x0F;
						data[i / 2] += (byte)(code << 4);
					}
					else
					{
						// Clearing the low nibble keeps the digit already placed in the high
						// nibble.
						data[i / 2] &= 0xF0;
						data[i / 2] += code;
					}
				}
				return data;
			}
    }

		/// <summary>
		/// Selective
		/// </summary>
		public class Selective : SelcallCallType
		{
			/// <summary>
			/// Selective
			/// </summary>
			public Selective()
			{
				Name = "Selective";
			}

			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="phone"></param>
			/// <param name="pin"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public override byte[] MakeCommand(string id, string phone, string pin, string message)
			{
				var code = new byte[] { 0x00 };
				// Selcall payload is the type byte followed by the 5-byte BCD id, so the id always
				// takes exactly 5 bytes.
				return code.Concat(toBcd(id)).ToArray();
			}
		}

		/// <summary>
		/// Phone
		/// </summary>
		public class Phone : SelcallCallType
		{
			/// <summary>
			/// Phone
			/// </summary>
			public Phone()
			{
				Name = "Phone";
			}

			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="phone"></param>
			/// <param name="pin"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public override byte[] MakeCommand(string id, string phone, string pin, string message)
			{
				var code = new byte[] { 0x01 };
				// The phone number follows the BCD id as ASCII; it ends where the 0xFD terminator
				// is appended.
				return code.Concat(toBcd(id)).Concat(Encoding.ASCII.GetBytes(phone)).ToArray();
			}
		}

		/// <summary>
		/// Message
		/// </summary>
		public class Message : SelcallCallType
		{
			/// <summary>
			/// Message
			/// </summary>
			public Message()
			{
				Name = "Message";
			}

			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="phone"></param>
			/// <param name="pin"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public override byte[] MakeCommand(string id, string phone, string pin, string message)
			{
				var code = new byte[] { 0x02 };
				return code.Concat(toBcd(id)).Concat(Encoding.ASCII.GetBytes(message)).ToArray();
			}
		}

		/// <summary>
		/// SendPosition
		/// </summary>
		public class SendPosition : SelcallCallType
		{
			/// <summary>
			/// SendPosition
			/// </summary>
			public SendPosition()
			{
				Name = "Send Position";
			}

			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="phone"></param>
			/// <param name="pin"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public override byte[] MakeCommand(string id, string phone, string pin, string message)
			{
				var code = new byte[] { 0x03 };
				return code.Concat(toBcd(id)).ToArray();
			}
		}

		/// <summary>
		/// GetPosition
		/// </summary>
		public class GetPosition : SelcallCallType
		{
			/// <summary>
			/// GetPosition
			/// </summary>
			public GetPosition()
			{
				Name = "Get Position";
			}

			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="phone"></param>
			/// <param name="pin"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public override byte[] MakeCommand(string id, string phone, string pin, string message)
			{
				var code = new byte[] { 0x04 };
				return code.Concat(toBcd(id)).ToArray();
			}
		}

		/// <summary>
		/// GetStatus
		/// </summary>
		public class GetStatus : SelcallCallType
		{
			/// <summary>
			/// GetStatus
			/// </summary>
			public GetStatus()
			{
				Name = "Get Status";
			}

			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="phone"></param>
			/// <param name="pin"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public override byte[] MakeCommand(string id, string phone, string pin, string message)
			{
				var code = new byte[] { 0x05 };
				return code.Concat(toBcd(id)).ToArray();
			}
		}

		/// <summary>
		/// Emergency
		/// </summary>
		public class Emergency : SelcallCallType
		{
			/// <summary>
			/// Emergency
			/// </summary>
			public Emergency()
			{
				Name = "Emergency";
			}

			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="phone"></param>
			/// <param name="pin"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public override byte[] MakeCommand(string id, string phone, string pin, string message)
			{
				var code = new byte[] { 0x06 };
				return code.Concat(toBcd(id)).ToArray();
			}
		}

		/// <summary>
		/// ChannelTest
		/// </summary>
		public class ChannelTest : SelcallCallType
		{
			/// <summary>
			/// ChannelTest
			/// </summary>
			public ChannelTest()
			{
				Name = "Channel Test";
			}

			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="phone"></param>
			/// <param name="pin"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public override byte[] MakeCommand(string id, string phone, string pin, string message)
			{
				var code = new byte[] { 0x07 };
				return code.Concat(toBcd(id)).ToArray();
			}
		}

		/// <summary>
		/// Stun
		/// </summary>
		public class Stun : SelcallCallType
		{
			/// <summary>
			/// Stun
			/// </summary>
			public Stun()
			{
				Name = "Stun";
			}

			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="phone"></param>
			/// <param name="pin"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public override byte[] MakeCommand(string id, string phone, string pin, string message)
			{
				var code = new byte[] { 0x08 };
				// The pin follows the BCD id as ASCII.
				return code.Concat(toBcd(id)).Concat(Encoding.ASCII.GetBytes(pin)).ToArray();
			}
		}
}
