// Stand-in for Xamarin.Essentials' Launcher and Email: the device shows what it is handed, one
// line each on standard output.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine($"Launcher: {uri}");
            return Task.CompletedTask;
        }

        public static Task OpenAsync(OpenFileRequest request)
        {
            Console.WriteLine($"Launcher: {request.File.FullPath}");
            return Task.CompletedTask;
        }
    }

    public class OpenFileRequest
    {
        public ReadOnlyFile File { get; set; }
    }

    public class ReadOnlyFile
    {
        public ReadOnlyFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }

    public static class Email
    {
        /// <summary>
        /// The real Email throws FeatureNotSupportedException where mail is unsupported; this stub
        /// never throws.
        /// </summary>
        public static Task ComposeAsync(EmailMessage message)
        {
            Console.WriteLine($"Email: to {string.Join(", ", message.To)}; subject {message.Subject}; body {message.Body}");
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }
}
