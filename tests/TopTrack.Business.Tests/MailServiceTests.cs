/*
 * Checks the notification subject, the notification body and the state display names built by
 * MailService. Each body test builds a contact with its company in memory, so no database is
 * needed. Each body test then checks the greeting chosen from the language and company type, the
 * sentences about the change of state or field, and the optional message and link.
 */
using System;
using TopTrack.Business.Models;
using TopTrack.Business.Services;
using Xunit;

namespace TopTrack.Business.Tests
{
    /// <summary>
    /// The notification texts (they need no database: the contact comes with its company).
    /// </summary>
    public class MailServiceTests
    {
        /// <summary>
        /// Language and Type are stored as bytes, so the enums are cast here; the company is
        /// attached directly so the greeting can read its type.
        /// </summary>
        private static Contact ContactOf(Language inLanguage, CompanyType inCompanyType)
        {
            return new Contact { Language = (byte)inLanguage, Company = new Company { Type = (byte)inCompanyType } };
        }

        [Fact]
        public void FrenchBodyGreetsTheResellerAndAcknowledgesTheCheckedRequestWithItsMessage()
        {
            // The new state is Checked and the old one Submitted, with "Merci" as the message;
            // every later argument is null.
            string lBody = MailService.GetMailBody(ContactOf(Language.French, CompanyType.Reseller), 42, (byte)State.Checked, (byte)State.Submitted, "Merci", null, null, null, null, null);

            Assert.StartsWith("Cher revendeur," + Environment.NewLine, lBody);
            Assert.Contains("Votre demande a été prise en compte par le service support", lBody);
            // The message comes on the line after its heading, joined with Environment.NewLine.
            Assert.Contains("Vous avez aussi un nouveau message TopTrack :" + Environment.NewLine + "Merci", lBody);
            // The trailing space shows that the request link is followed by more text, not by the
            // end of a sentence.
            Assert.Contains("https://toptrack.example/Request/Edit/42 ", lBody);
        }

        [Fact]
        public void EnglishBodyNamesBothStatesAndTheResolutionOfAClosingRequest()
        {
            // With ResolutionType.WorkaroundGiven, the resolution name is appended in parentheses
            // after the new state's display name.
            string lBody = MailService.GetMailBody(ContactOf(Language.English, CompanyType.Aldaria), 7, (byte)State.Closed, (byte)State.ResolutionInfo, null, (byte)ResolutionType.WorkaroundGiven, null, null, null, null);

            Assert.StartsWith("Dear colleague,", lBody);
            Assert.Contains("The status of your request has been switched from: Resolution Info to: Closed (Workaround given).", lBody);
            // Only the text before "Please" is searched, because a null message must leave out the
            // message section that would otherwise appear there.
            Assert.DoesNotContain("message", lBody.Substring(0, lBody.IndexOf("Please", StringComparison.Ordinal)));
        }

        [Fact]
        public void BodyOfAClosedRequestTellsOnlyTheVersionsThatChanged()
        {
            // Old and new state are both Closed here, so only the change of the "Resolved in"
            // field is reported, and no Backported sentence is added.
            string lBody = MailService.GetMailBody(ContactOf(Language.English, CompanyType.Customer), 7, (byte)State.Closed, (byte)State.Closed, null, null, null, "1.14.0", "1.13.2", "1.13.2");

            Assert.StartsWith("Dear customer,", lBody);
            Assert.Contains("Your TopTrack request has been changed. The \"Resolved in\" field switched from none to 1.14.0. ", lBody);
            Assert.DoesNotContain("Backported", lBody);
        }

        [Fact]
        public void SubjectShowsTypeAndSeverityNamesAndPlainTitle()
        {
            // The type and severity codes become names, and the severity's initial letter is
            // added. The HTML entities of the title are decoded. A null second argument drops the
            // "(ABC)" part together with its parentheses.
            Assert.Equal("TopTrack TR42 (ABC) - P (A) - Bug (A - Critical) - x <y>", MailService.GetMailSubject(42, "ABC", "P", "A", (byte)RequestType.Bug, (byte)Severity.Critical, "x &lt;y&gt;"));
            Assert.Equal("TopTrack TR42 - P (A) - Enhancement (E - Cosmetic) - t", MailService.GetMailSubject(42, null, "P", "A", (byte)RequestType.Enhancement, (byte)Severity.Cosmetic, "t"));
        }

        [Fact]
        public void EveryStateHasItsDisplayNameAndAnUnknownCodeThrows()
        {
            // Each State value must map to a display name. Codes 9 and 10 are spot-checked, and 5,
            // which is not a mapped code, must raise an ArgumentException or a subclass of it.
            foreach (State lState in Enum.GetValues(typeof(State)))
            {
                Assert.NotNull(MailService.GetRequestStateDisplayName((byte)lState));
            }
            Assert.Equal("Resolution Info", MailService.GetRequestStateDisplayName(9));
            Assert.Equal("Accepted", MailService.GetRequestStateDisplayName(10));
            Assert.ThrowsAny<ArgumentException>(() => MailService.GetRequestStateDisplayName(5));
        }
    }
}
