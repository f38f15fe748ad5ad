/*
 * Collects error messages in insertion order and exposes them joined by newlines. ATML errors are
 * prefixed with the file name, and exception messages include the inner exception's message.
 */
using System;
using System.Collections.Generic;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities
{
    internal class ErrorList
    {
        private readonly List<string> errorList = new List<string>();

        internal bool HasErrors => errorList.Count > 0;

        internal string ErrorText => string.Join("\n", errorList);

        internal void AddAtmlException(string file, Exception e)
        {
            AddAtmlError(file, GetExceptionMessage(e));
        }

        internal void AddAtmlError(string file, string errorMessage)
        {
            // With no file, only the message is stored, and null becomes an empty string. With a
            // file, the entry looks like "sys.xml:\nmessage".
            if (string.IsNullOrEmpty(file))
            {
                errorList.Add(errorMessage ?? "");
            }
            else
            {
                errorList.Add(file + ":\n" + errorMessage);
            }
        }

        internal void AddError(string errorMessage)
        {
            errorList.Add(errorMessage);
        }

        private string GetExceptionMessage(Exception exception)
        {
            var message = exception.Message;
            // Only one level of inner exception is included.
            if (exception.InnerException != null)
            {
                message += "\n" + exception.InnerException.Message;
            }
            return message;
        }
    }
}
