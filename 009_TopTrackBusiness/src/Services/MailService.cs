/*
 * Builds and sends plain-text notification mails for requests and password resets, and records
 * each send attempt made through the public overloads that take a contact. Callers build the text
 * with GetMailSubject and GetMailBody or the reset-password helpers, then call a public SendEmail
 * overload. That overload resolves the recipient address, hands the message to the private
 * SendEmail for SMTP delivery, and stores an Email record through GeneralService with its Sent
 * flag. A stored record can later be passed back to SendEmail(Email) for another attempt; that
 * overload updates the record only when delivery succeeds. Request state, resolution type, type
 * and severity codes are turned into text through the Display attributes on their enums.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;
using TopTrack.Business.Models;
using LanguageType = TopTrack.Business.Models.Language;

namespace TopTrack.Business.Services
{
    /// <summary>
    /// Business logic to handle mails
    /// </summary>
    public static class MailService
    {
        /// <summary>
        /// Send a mail asynchronously using the mail server
        /// </summary>
        /// <param name="inTo">Destination address e-mail</param>
        /// <param name="inCC">Secondary destination address e-mail</param>
        /// <param name="inSubject">Mail subject</param>
        /// <param name="inBody">Mail body</param>
        /// <returns>A boolean to know if mail has been sent or not</returns>
        private static async Task<bool> SendEmail(String inTo, String inCC, String inSubject, String inBody)
        {
            // The protocol setting lives on ServicePointManager and is process-wide, so it applies
            // to every later connection made through it, not only to this client. Port 587 with
            // EnableSsl makes the client upgrade the connection with STARTTLS before it
            // authenticates with the explicit credentials below.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            var lSmtpClient = new SmtpClient("smtp.office365.com")
            {
                Port = 587,
                EnableSsl = true,
                UseDefaultCredentials = false,
                Credentials = new NetworkCredential("mailer-tls@mail.example", "<SMTP_PASSWORD>")

            };

            // IsBodyHtml is false because every body built in this class is plain text joined with
            // Environment.NewLine.
            MailMessage lMail = new MailMessage { IsBodyHtml = false };
            // Addresses are parsed here, outside the try block, so a null or malformed recipient
            // or CC address throws to the caller instead of producing a false result.
            lMail.To.Add(inTo);
            // A null or empty CC is skipped, which is how the overloads that pass string.Empty
            // send to a single recipient.
            if(! string.IsNullOrEmpty(inCC))
                lMail.CC.Add(inCC);
            lMail.From = new MailAddress("toptrack@mail.example");
            lMail.Subject = inSubject;
            lMail.Body = inBody;

            // SmtpClient.Send blocks, so it runs on a thread-pool thread through Task.Run. Any
            // exception it raises, such as an authentication or network failure, is caught and
            // reported only as false, so the cause is not passed on.
            try
            {
                // Launch sync function in an async thread
                await Task.Run(() =>
                {
                    lSmtpClient.Send(lMail);
                });
            }
            catch (Exception)
            {
                return false;
            }

            // True means only that Send returned without throwing.
            return true;
        }

        /// <summary>
        /// Send a mail asynchronously using the mail server
        /// </summary>
        /// <param name="inTo">Destination user contact</param>
        /// <param name="inToAdress">Destination address e-mail</param>
        /// <param name="inCCAdress">Secondary destination address e-mail</param>
        /// <param name="inSubject">Mail subject</param>
        /// <param name="inBody">Mail body</param>
        /// <returns>A boolean to know if mail has been sent or not</returns>
        public static async Task<bool> SendEmail(Contact inTo, string inToAdress, string inCCAdress, String inSubject, String inBody, int? inRequestId)
        {
            // Example: a Contact whose Email is a@x is sent to a@x even if inToAdress is also
            // given. With a null contact and inToAdress b@x, the mail goes to b@x. A null contact
            // together with a null address reaches lMail.To.Add and throws.
            string recipient = inTo != null ? inTo.Email : inToAdress;

            // The record keeps the contact id and the raw address argument side by side.
            // SendEmail(Email) prefers RecipientId, so a later attempt for a contact mail looks up
            // the contact's current address rather than the stored one. The CC address is not
            // stored, so that attempt goes to the main recipient only.
            Email email = new Email() { RequestId = inRequestId, RecipientId = inTo?.Id, RecipientAdress = inToAdress, Subject = inSubject, Body = inBody };
            // Both outcomes are stored, the failed one with Sent false, so unsent mails stay in
            // the store and can be passed to SendEmail(Email) later.
            if (await SendEmail(recipient, inCCAdress, inSubject, inBody))
            {
                email.Sent = true;
                GeneralService.AddEmail(email);
                return true;
            }
            else
            {
                email.Sent = false;
                GeneralService.AddEmail(email);
                return false;
            }
        }

        /// <summary>
        /// Same as the six-argument overload with no CC; string.Empty makes the private sender skip
        /// the CC line.
        /// </summary>
        public static async Task<bool> SendEmail(Contact inTo, string inToAdress, String inSubject, String inBody, int? inRequestId)
        {
            return await SendEmail(inTo, inToAdress, string.Empty, inSubject, inBody, inRequestId);
        }

        /// <summary>
        /// Takes a stored Email and sends it again. The address comes from the contact with
        /// RecipientId when that has a value, otherwise from RecipientAdress, and no CC is used.
        /// </summary>
        public static async Task<bool> SendEmail(Email ioEmail)
        {
            if (await SendEmail(ioEmail.RecipientId.HasValue ? ContactService.GetContactById(ioEmail.RecipientId.Value).Email : ioEmail.RecipientAdress, string.Empty, ioEmail.Subject, ioEmail.Body))
            {
                ioEmail.Sent = true;
                GeneralService.UpdateEmail(ioEmail);
                return true;
            }
            // On failure the record is left as it was, still unsent, and is not saved again.
            return false;
        }

        /// <summary>
        /// Returns the mail body using contact language to notify
        /// </summary>
        /// <param name="inContactToNotify">Contact to notify</param>
        /// <param name="inRequestId">Request id relative to mail</param>
        /// <param name="inNewState">New request state</param>
        /// <param name="inOldState">Old request state</param>
        /// <param name="inMessage">Message content of a new request message</param>
        /// <returns>A mail body text</returns>
        public static string GetMailBody(Contact inContactToNotify, int inRequestId, byte inNewState, byte inOldState, string inMessage,
                                         byte? inResolutionType, string inOldResovledInVersion, string inNewResolvedInVersion, string inOldAlsoResolvedInVersion, string inNewAlsoResolvedInVersion)
        {
            // The body is built in four parts: a greeting chosen by the contact's company type, a
            // state or version paragraph, an optional message paragraph, then the link, sign-off
            // and no-reply notice. French text is chosen only when Language equals French; any
            // other value gets the English text. Contact.Company must be non-null, since both
            // branches switch on its Type.
            string mailBody;
            bool stateChanged = false;
            string longRequestUri = string.Empty;
            string companyType = string.Empty;

            // The request id is appended to a fixed edit-page base, so request 42 gives a link
            // ending in /Request/Edit/42.
            longRequestUri = "https://toptrack.example/Request/Edit/" + inRequestId;

            // French message
            if (inContactToNotify.Language == (byte)LanguageType.French)
            {
                // A company type with no matching case leaves companyType empty, so the greeting
                // has no word before the comma.
                switch (inContactToNotify.Company.Type)
                {
                    case (byte)CompanyType.Aldaria:
                        companyType = "collègue";
                        break;
                    case (byte)CompanyType.Reseller:
                        companyType = "revendeur";
                        break;
                    case (byte)CompanyType.Customer:
                        companyType = "client";
                        break;
                }
                mailBody = "Cher " + companyType + "," + Environment.NewLine + Environment.NewLine;
                // A state change takes priority over the version details: when the state differs,
                // the version fields are not reported, even if they also changed.
                if (inNewState != inOldState)
                {
                    // A move into Checked gets a fixed acknowledgement instead of the old-to-new
                    // text.
                    if (inNewState == (byte)State.Checked)
                        mailBody += "Nous vous remercions d’avoir utilisé TopTrack." + Environment.NewLine +
                                    "Votre demande a été prise en compte par le service support et sera traitée dans les meilleurs délais.";
                    else
                    {
                        // Both codes go through GetRequestStateDisplayName, so each must be a
                        // defined State value or this throws. When the new state is Closed and a
                        // resolution type is given, its display name is added in parentheses
                        // before the final period.
                        mailBody += "Votre demande est passée de l’état : " + GetRequestStateDisplayName(inOldState) + " à l'état : " +
                                    GetRequestStateDisplayName(inNewState);
                        if (inNewState == (byte)State.Closed && inResolutionType.HasValue)
                            mailBody += "  (" + GetRequestResolutionTypeDisplayName(inResolutionType.Value) + ")";
                        mailBody += ".";
                    }
                    mailBody += Environment.NewLine + Environment.NewLine;
                    // stateChanged only decides whether the message sentence below includes
                    // "aussi" or "also".
                    stateChanged = true;
                }
                else if (inNewState == (byte)State.Closed)
                {
                    // Reached when the state stayed Closed. The opening sentence is always
                    // written, then each version field is described only if its old and new
                    // strings differ, with an empty value shown as "vide". For other unchanged
                    // states, no paragraph is written here.
                    mailBody += "Votre demande TopTrack a été modifiée. ";
                    if (inOldResovledInVersion != inNewResolvedInVersion)
                        mailBody += "Le champ \"Resolved in\" est passé de " + (!string.IsNullOrEmpty(inOldResovledInVersion) ? inOldResovledInVersion : "vide") +
                                    " à " + (!string.IsNullOrEmpty(inNewResolvedInVersion) ? inNewResolvedInVersion : "vide") + ". ";
                    if (inOldAlsoResolvedInVersion != inNewAlsoResolvedInVersion)
                        mailBody += "Le champ \"Backported in\" est passé de " + (!string.IsNullOrEmpty(inOldAlsoResolvedInVersion) ? inOldAlsoResolvedInVersion : "vide") +
                                    " à " + (!string.IsNullOrEmpty(inNewAlsoResolvedInVersion) ? inNewAlsoResolvedInVersion : "vide") + ". ";
                }

                // A null or empty message adds nothing; otherwise the message is inserted verbatim
                // after a heading line.
                if (!string.IsNullOrEmpty(inMessage))
                    mailBody += "Vous avez " + (stateChanged ? "aussi " : string.Empty) + "un nouveau message TopTrack :" + Environment.NewLine +
                                inMessage + Environment.NewLine + Environment.NewLine;

                // The link, sign-off and notice are added in every case. With no state change, no
                // Closed state and no message, the body is just the greeting followed by these
                // lines.
                mailBody += "Veuillez vous connecter sur TopTrack ou cliquer sur le lien suivant : " + longRequestUri +
                            " pour accéder à toutes les informations concernant votre demande." + Environment.NewLine + Environment.NewLine;
                mailBody += "Cordialement" + Environment.NewLine + "TopTrack" + Environment.NewLine + Environment.NewLine;
                mailBody += "--- Ce message est un message automatique, veuillez ne pas répondre à ce message ---";
            }
            // English message
            else
            {
                // Mirrors the French branch step by step; only the wording differs, and the
                // resolution type here is preceded by one space instead of two.
                switch (inContactToNotify.Company.Type)
                {
                    case (byte)CompanyType.Aldaria:
                        companyType = "colleague";
                        break;
                    case (byte)CompanyType.Reseller:
                        companyType = "reseller";
                        break;
                    case (byte)CompanyType.Customer:
                        companyType = "customer";
                        break;
                }
                mailBody = "Dear " + companyType + "," + Environment.NewLine + Environment.NewLine;
                if (inNewState != inOldState)
                {
                    if (inNewState == (byte)State.Checked)
                        mailBody += "Thank you for using TopTrack." + Environment.NewLine +
                                    "Your request has been taken into account by the support team, it’ll be processed soon.";
                    else
                    {
                        mailBody += "The status of your request has been switched from: " + GetRequestStateDisplayName(inOldState) + " to: " + GetRequestStateDisplayName(inNewState);
                        if (inNewState == (byte)State.Closed && inResolutionType.HasValue)
                            mailBody += " (" + GetRequestResolutionTypeDisplayName(inResolutionType.Value) + ")";
                        mailBody += ".";
                    }
                    mailBody += Environment.NewLine + Environment.NewLine;
                    stateChanged = true;
                }
                else if (inNewState == (byte)State.Closed)
                {
                    // As in the French branch, an empty version field is shown as "none". Example:
                    // an empty old Resolved in and a new value 2.1 give: The "Resolved in" field
                    // switched from none to 2.1.
                    mailBody += "Your TopTrack request has been changed. ";
                    if (inOldResovledInVersion != inNewResolvedInVersion)
                        mailBody += "The \"Resolved in\" field switched from " + (!string.IsNullOrEmpty(inOldResovledInVersion) ? inOldResovledInVersion : "none") +
                                    " to " + (!string.IsNullOrEmpty(inNewResolvedInVersion) ? inNewResolvedInVersion : "none") + ". ";
                    if (inOldAlsoResolvedInVersion != inNewAlsoResolvedInVersion)
                        mailBody += "The \"Backported in\" field switched from " + (!string.IsNullOrEmpty(inOldAlsoResolvedInVersion) ? inOldAlsoResolvedInVersion : "none") +
                                    " to " + (!string.IsNullOrEmpty(inNewAlsoResolvedInVersion) ? inNewAlsoResolvedInVersion : "none") + ". ";
                }

                if (!string.IsNullOrEmpty(inMessage))
                    mailBody += "You " + (stateChanged ? "also " : string.Empty) + "have a new TopTrack message:" + Environment.NewLine +
                                inMessage + Environment.NewLine + Environment.NewLine;

                mailBody += "Please log on TopTrack or click on the following link: " + longRequestUri +
                            " for more details regarding your request." + Environment.NewLine + Environment.NewLine;
                mailBody += "Best regards" + Environment.NewLine + "TopTrack" + Environment.NewLine + Environment.NewLine;
                mailBody += "--- This message is automatically sent, please do not reply to this message ---";
            }

            return mailBody;
        }

        /// <summary>
        /// Returns the mail subject for a request
        /// </summary>
        /// <param name="inRequestId">Request Id</param>
        /// <param name="inRequestReference">Request Reference</param>
        /// <param name="inRequestProduct">Request product</param>
        /// <param name="inRequestApplication">Request aplication</param>
        /// <param name="inRequestType">Request type</param>
        /// <param name="inRequestSeverity">Request severity</param>
        /// <param name="inRequestTitle">Request title</param>
        /// <returns>A mail subject description</returns>
        public static string GetMailSubject(int inRequestId, string inRequestReference, string inRequestProduct, string inRequestApplication, byte inRequestType, byte inRequestSeverity, string inRequestTitle)
        {
            // Placeholders: {0} is the id, {1} the bracketed reference with its trailing space or
            // nothing, {2} and {3} the product and application, {4} and {5} the type and severity
            // display names, and {6} the title.
            string mailSubject = "TopTrack TR{0} {1}- {2} ({3}) - {4} ({5}) - {6}";
            // The reference carries its own trailing space, so with no reference the id is
            // followed directly by "- ". For example, id 7 with an empty reference gives TR7
            // immediately followed by " - ".
            string requestReference = !string.IsNullOrEmpty(inRequestReference) ? string.Format("({0}) ", inRequestReference) : string.Empty;
            // Worked example: id 42, reference "ABC", product "P", application "A" and title "x
            // &lt;y&gt;" give "TopTrack TR42 (ABC) - P (A) - T (S) - x <y>", where T and S are the
            // type and severity display names. Only the &lt; and &gt; entities are turned back
            // into characters, since the mail is plain text. A null title throws.
            return string.Format(mailSubject, inRequestId, requestReference, inRequestProduct, inRequestApplication, GetRequestTypeDisplayName(inRequestType), GetRequestSeverityDisplayName(inRequestSeverity), inRequestTitle.Replace("&lt;", "<").Replace("&gt;", ">"));
        }

        /// <summary>
        /// Returns the mail body using contact language to reset password
        /// </summary>
        /// <param name="inContactToNotify">Contact to notify</param>
        /// <param name="inLink">Link for password reset</param>
        /// <returns>A mail body text</returns>
        private static string GetMailBodyToResetPassword(Contact inContactToNotify, string inLink)
        {
            // The contact is used only for its Language: French gets the French text and any other
            // value gets English. The link is inserted unchanged on its own line.
            string mailBody = string.Empty;

            if (inContactToNotify.Language == (byte)LanguageType.French)
            {
                mailBody = "Bonjour," + Environment.NewLine + Environment.NewLine +
                            "Veuillez cliquer sur le lien pour réinitialiser votre mot de passe : " + Environment.NewLine +
                            inLink + Environment.NewLine + Environment.NewLine +
                            "Cordialement," + Environment.NewLine + "TopTrack" + Environment.NewLine + Environment.NewLine +
                            "--- Ce message est un message automatique, veuillez ne pas répondre à ce message ---";
            }
            else
            {
                mailBody = "Hello," + Environment.NewLine + Environment.NewLine +
                           "Please find your password reset link: " + Environment.NewLine +
                           inLink + Environment.NewLine + Environment.NewLine +
                           "Best regards," + Environment.NewLine + "TopTrack" + Environment.NewLine + Environment.NewLine +
                           "--- This message is automatically sent, please do not reply to this message ---";
            }

            return mailBody;
        }

        /// <summary>
        /// The contact id decides only the language of the subject and body; the mail itself goes
        /// to inEmail. It is sent through the overload with a null Contact and no request id, so
        /// the stored record has no RecipientId, and a later SendEmail(Email) uses inEmail. The
        /// contact must exist, because its Language is read.
        /// </summary>
        public static void SendResetPasswordEMail(int inContactId, string inEmail, string inLink)
        {
            var lContactToNotify = ContactService.GetContactById(inContactId);
            var lMailBody = GetMailBodyToResetPassword(lContactToNotify, inLink);

            string lMailSubject;
            if (lContactToNotify.Language == (byte)LanguageType.French)
                lMailSubject = "TopTrack - Réinitialisation du mot de passe";
            else
                lMailSubject = "TopTrack - Reset password";

            // Send mail without waiting response
            MailService.SendEmail((Contact)null, inEmail, lMailSubject, lMailBody, null);
        }

        #region State / Resolution type / Type / Severity

        /// <summary>
        /// Returns State description enumeration
        /// </summary>
        /// <param name="inState">State code value</param>
        /// <returns>State description</returns>
        public static string GetRequestStateDisplayName(byte inState)
        {
            // Converts the byte to an enum member name with Enum.GetName, finds that member by
            // reflection and reads the Name of its DisplayAttribute. Example: the code of
            // State.Closed yields the Display Name set on Closed. For a code with no defined
            // member, GetName returns null and GetMember throws; a member without a Display
            // attribute fails at the [0] index.
            var lAttr = typeof(State).GetMember(Enum.GetName(typeof(State), inState))[0].GetCustomAttributes(typeof(DisplayAttribute), true)[0] as DisplayAttribute;
            return lAttr.Name;
        }

        /// <summary>
        /// Returns Resolution type description enumeration
        /// </summary>
        /// <param name="inResolutionType">Resolution type code value</param>
        /// <returns>Resolution type description</returns>
        public static string GetRequestResolutionTypeDisplayName(byte inResolutionType)
        {
            // Same lookup on ResolutionType; GetMailBody calls it only when the new state is
            // Closed and a resolution type is present.
            var lAttr = typeof(ResolutionType).GetMember(Enum.GetName(typeof(ResolutionType), inResolutionType))[0].GetCustomAttributes(typeof(DisplayAttribute), true)[0] as DisplayAttribute;
            return lAttr.Name;
        }
        /// <summary>
        /// Returns request type description enumeration
        /// </summary>
        /// <param name="inType">Request type code value</param>
        /// <returns>Request type description</returns>
        public static string GetRequestTypeDisplayName(byte inType)
        {
            // Same lookup on RequestType, used for the {4} slot of the mail subject.
            var lAttr = typeof(RequestType).GetMember(Enum.GetName(typeof(RequestType), inType))[0].GetCustomAttributes(typeof(DisplayAttribute), true)[0] as DisplayAttribute;
            return lAttr.Name;
        }
        /// <summary>
        /// Returns severity description enumeration
        /// </summary>
        /// <param name="inSeverity">Severity code value</param>
        /// <returns>Severity description</returns>
        public static string GetRequestSeverityDisplayName(byte inSeverity)
        {
            // Same lookup on Severity, used for the {5} slot of the mail subject, so an undefined
            // severity code makes GetMailSubject throw.
            var lAttr = typeof(Severity).GetMember(Enum.GetName(typeof(Severity), inSeverity))[0].GetCustomAttributes(typeof(DisplayAttribute), true)[0] as DisplayAttribute;
            return lAttr.Name;
        }



        #endregion
    }
}
