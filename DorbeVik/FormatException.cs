/*
 * Application exception that only carries a message, which it passes to the base class.
 */
using System;

namespace DorbeVik
{
    public class FormatException : ApplicationException
    {
        public FormatException(string message) 
            :base(message)
        {
        }
    }
}
