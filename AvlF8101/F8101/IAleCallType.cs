/*
 * Contract for building ALE command bytes from an id and a message.
 */
using System;

namespace AvlF8101.F8101
{
    public interface IAleCallType
    {
        string Name { get; set; }
        Byte[] MakeCommand(string id, string message);
    }
}
