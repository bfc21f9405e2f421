/*
 * Contract for building selcall command bytes from id, phone, PIN and message.
 */
using System;

namespace AvlF8101.F8101
{
    public interface ISelcallCallType
    {
        string Name { get; set; }
        Byte[] MakeCommand(string id, string phone, string pin, string message);
    }
}
