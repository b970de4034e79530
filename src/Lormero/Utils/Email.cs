using System;

namespace Lormero.Utils
{
    public static class Email
    {
        /// <summary>
        /// A mailto link with the subject and body escaped for a URL.
        /// </summary>
        public static string GetEmailString(string address, string subject, string body)
        {
            return $"mailto:{address}?subject={Uri.EscapeDataString(subject)}&body={Uri.EscapeDataString(body)}";
        }
    }
}
