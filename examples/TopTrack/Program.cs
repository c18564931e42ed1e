/*
 * Calls the mail and display-name helpers of TopTrack.Business on objects built in memory. It
 * prints the subject and body of a notification for one bug request, once for a French and once
 * for an English reseller contact. It then prints the display names of every state, resolution
 * type, type and severity, and finally request numbers sorted with AlphanumComparer.
 */
using System;
using System.Linq;
using TopTrack.Business.Models;
using TopTrack.Business.Services;

namespace TopTrack.Example
{
    /// <summary>
    /// What the web application does with TopTrack.Business before any database is involved: the
    /// notification mail of a request for a French and an English reseller, the display names of
    /// the request states and other codes, and request numbers in the grid's order.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            var lRequest = new Request { Id = 42, Reference = "ABC-7", Type = (byte)RequestType.Bug, Severity = (byte)Severity.High, State = (byte)State.Checked, Title = "Crash when saving &lt;draft&gt;" };
            foreach (Language lLanguage in new[] { Language.French, Language.English })
            {
                // Only the owner's language changes between the two passes; the request and the
                // subject's arguments stay the same.
                var lOwner = new Contact { Language = (byte)lLanguage, Company = new Company { Type = (byte)CompanyType.Reseller } };
                Console.WriteLine("=== Mail to a reseller in " + lLanguage);
                Console.WriteLine(MailService.GetMailSubject(lRequest.Id, lRequest.Reference, "CAD Suite", "Sketcher", lRequest.Type, lRequest.Severity, lRequest.Title));
                Console.WriteLine(MailService.GetMailBody(lOwner, lRequest.Id, lRequest.State, (byte)State.Submitted, "We reproduce it with your file.", null, null, null, null, null));
                Console.WriteLine();
            }

            Console.WriteLine("=== Request states");
            foreach (State lState in Enum.GetValues(typeof(State)))
            {
                Console.WriteLine((byte)lState + " " + lState + ": " + MailService.GetRequestStateDisplayName((byte)lState));
            }
            Console.WriteLine("=== Resolution types, types and severities");
            // Cast<byte>() unboxes each enum value, which succeeds only when the enum's underlying
            // type is byte.
            Console.WriteLine(string.Join(", ", Enum.GetValues(typeof(ResolutionType)).Cast<byte>().Select(MailService.GetRequestResolutionTypeDisplayName)));
            Console.WriteLine(string.Join(", ", Enum.GetValues(typeof(RequestType)).Cast<byte>().Select(MailService.GetRequestTypeDisplayName)));
            Console.WriteLine(string.Join(", ", Enum.GetValues(typeof(Severity)).Cast<byte>().Select(MailService.GetRequestSeverityDisplayName)));

            Console.WriteLine("=== Request numbers in order");
            // These numbers mix digit counts, letter case and a suffix, so the printed order shows
            // how the comparer treats each.
            string[] lNumbers = { "TR100", "TR9", "TR1000", "tr10", "TR99", "TR10-2" };
            Console.WriteLine(string.Join(", ", lNumbers.OrderBy(n => n, new AlphanumComparer())));
        }
    }
}
