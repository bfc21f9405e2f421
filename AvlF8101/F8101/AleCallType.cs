using System.Linq;
using System.Text;

namespace AvlF8101.F8101
{
		/// <summary>
		/// Command
		/// </summary>
		public abstract class AleCallType : IAleCallType
		{
			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public abstract byte[] MakeCommand(string id, string message);
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }
    }

		/// <summary>
		/// Individual
		/// </summary>
		public class Individual : AleCallType
		{
			/// <summary>
			/// Individual
			/// </summary>
			public Individual()
			{
				Name = "Individual";
			}

			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public override byte[] MakeCommand(string id, string message)
			{
				// Each ALE call type starts its payload with its own type byte, 0x00 to 0x08,
				// which the radio uses to tell the calls apart.
				var code = new byte[] { 0x00 };
				// The id goes out as plain ASCII with no separator, so the whole remainder of the
				// payload after the type byte is the id.
				return code.Concat(Encoding.ASCII.GetBytes(id)).ToArray();
			}
		}

		/// <summary>
		/// NetCall
		/// </summary>
		public class NetCall : AleCallType
		{
			/// <summary>
			/// NetCall
			/// </summary>
			public NetCall()
			{
				Name = "NET Call";
			}

			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public override byte[] MakeCommand(string id, string message)
			{
				var code = new byte[] { 0x01 };
				return code.Concat(Encoding.ASCII.GetBytes(id)).ToArray();
			}
		}

		/// <summary>
		/// IndividualAmd
		/// </summary>
		public class IndividualAmd : AleCallType
		{
			/// <summary>
			/// IndividualAmd
			/// </summary>
			public IndividualAmd()
			{
				Name = "Individual AMD";
			}

			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public override byte[] MakeCommand(string id, string message)
			{
				var code = new byte[] { 0x02 };
				// AMD types send id, then a comma (0x2C), then the message; "ABC" with "HI" gives
				// 02 41 42 43 2C 48 49.
				var data = code.Concat(Encoding.ASCII.GetBytes(id));
				// An id that itself contains a comma would make the split point ambiguous; nothing
				// here rejects one.
				return data.Concat(new byte[] { 0x2C })
					.Concat(Encoding.ASCII.GetBytes(message)).ToArray();
			}
		}

		/// <summary>
		/// NetAmd
		/// </summary>
		public class NetAmd : AleCallType
		{
			/// <summary>
			/// NetAmd
			/// </summary>
			public NetAmd()
			{
				Name = "NET AMD";
			}

			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public override byte[] MakeCommand(string id, string message)
			{
				var code = new byte[] { 0x03 };
				var data = code.Concat(Encoding.ASCII.GetBytes(id));
				return data.Concat(new byte[] { 0x2C })
					.Concat(Encoding.ASCII.GetBytes(message)).ToArray();
			}
		}

		/// <summary>
		/// Sounding
		/// </summary>
		public class Sounding : AleCallType
		{
			/// <summary>
			/// Sounding
			/// </summary>
			public Sounding()
			{
				Name = "Sounding";
			}

			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public override byte[] MakeCommand(string id, string message)
			{
				var code = new byte[] { 0x04 };
				// Types without a message ignore the message argument entirely.
				return code.Concat(Encoding.ASCII.GetBytes(id)).ToArray();
			}
		}

		/// <summary>
		/// IndividualUpdateLqa
		/// </summary>
		public class IndividualUpdateLqa : AleCallType
		{
			/// <summary>
			/// IndividualUpdateLqa
			/// </summary>
			public IndividualUpdateLqa()
			{
				Name = "Individual Update LQA";
			}

			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public override byte[] MakeCommand(string id, string message)
			{
				var code = new byte[] { 0x05 };
				return code.Concat(Encoding.ASCII.GetBytes(id)).ToArray();
			}
		}

		/// <summary>
		/// NetUpdateLqa
		/// </summary>
		public class NetUpdateLqa : AleCallType
		{
			/// <summary>
			/// NetUpdateLqa
			/// </summary>
			public NetUpdateLqa()
			{
				Name = "NET Update LQA";
			}

			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public override byte[] MakeCommand(string id, string message)
			{
				var code = new byte[] { 0x06 };
				return code.Concat(Encoding.ASCII.GetBytes(id)).ToArray();
			}
		}

		/// <summary>
		/// UnlinkIndividualAmd
		/// </summary>
		public class UnlinkIndividualAmd : AleCallType
		{
			/// <summary>
			/// UnlinkIndividualAmd
			/// </summary>
			public UnlinkIndividualAmd()
			{
				Name = "Unlink Individual AMD";
			}

			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public override byte[] MakeCommand(string id, string message)
			{
				var code = new byte[] { 0x07 };
				// Same id-comma-message layout as the other AMD types, differing only in the
				// leading byte.
				var data = code.Concat(Encoding.ASCII.GetBytes(id));
				return data.Concat(new byte[] { 0x2C })
					.Concat(Encoding.ASCII.GetBytes(message)).ToArray();
			}
		}

		/// <summary>
		/// UnlinkNetAmd
		/// </summary>
		public class UnlinkNetAmd : AleCallType
		{
			/// <summary>
			/// UnlinkNetAmd
			/// </summary>
			public UnlinkNetAmd()
			{
				Name = "Unlink NET AMD";
			}

			/// <summary>
			/// MakeCommand
			/// </summary>
			/// <param name="id"></param>
			/// <param name="message"></param>
			/// <returns></returns>
			public override byte[] MakeCommand(string id, string message)
			{
				var code = new byte[] { 0x08 };
				var data = code.Concat(Encoding.ASCII.GetBytes(id));
				return data.Concat(new byte[] { 0x2C })
					.Concat(Encoding.ASCII.GetBytes(message)).ToArray();
			}
		}
}
