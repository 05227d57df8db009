/*
 * Exception that carries a title along with its message, both given at construction.
 */
using System;

namespace QUAVIVIA.Core.Utilities
{
    public class TitledException : System.Exception
    {
        public string ExceptionTitle { get; set; }
        public TitledException(string title, string message) : base(message)
        {
            this.ExceptionTitle = title;
        }
    }
}
