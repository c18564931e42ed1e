/*
 * Applies an edited request to its stored row and deletes a request together with its dependent
 * rows. UpdateRequest compares the edited copy with the stored copy field by field. It builds
 * three change texts: one shown to users, one kept private, and one appended to the text that goes
 * into the notification mail. It decides whether the request owner gets a mail, adds message rows,
 * applies any link changes, and then copies the edited values onto the stored entity in a single
 * SaveChanges. RemoveRequest deletes the request's attachments, messages, links and emails, then
 * the request itself, all in one save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Data.Entity;
using System.Dynamic;
using System.ComponentModel.DataAnnotations;
using TopTrack.Business.Models;
using System.Data.SqlClient;
using System.Data;
using System.Transactions;

namespace TopTrack.Business.Services
{
    //RequestService
    public static partial class RequestService
    {

        /// <summary>
        /// ioRequest carries the edited values and is the source for the final update. inContactId
        /// is the contact making the change. inMessageToAdd is the user's typed text. The five link
        /// ids go to AddOrModifyLinks. inAttachmentsMsg is the text describing attachment changes,
        /// which this method appends to the logs as it stands.
        /// </summary>
        public static void UpdateRequest(Request ioRequest, int inContactId, string inAction, string inMessageToAdd, string WorkItemId, string HotlineId, string TestTrackId, string MSSharedId, string TimeTrackId, string inAttachmentsMsg)
        {
            // Divisor that turns EstimatedHours into the day figure of the estimate mail; for
            // example, 20 hours gives 2.5.
            int days = 8;
            // One context serves the whole update. originalRequest is loaded through it as the
            // stored row that ioRequest is compared with, and that same tracked entity receives
            // the new values and is saved at the end. First throws if no request has ioRequest.Id.
            using (TopTrackEntities db = new TopTrackEntities())
            {
                //change request state
                ChangeState(ioRequest, inAction, inContactId);
                // ChangeState runs before the stored copy is read and compared, so any change it
                // makes to ioRequest counts as a change below. Contact id 117 skips marking
                // messages as read. The same id also decides whether a switch to state 6 sends
                // mail.
                if (inContactId != 117)
                {
                    //mark all previous messages as read
                    MarkMessagesAsRead(inContactId, ioRequest.Id);
                }
                //get original request
                Request originalRequest = db.Requests.First(r => r.Id == ioRequest.Id);
                //get contact to notify
                Contact contactToNotify = GetRequestOwner(ioRequest);
                // SendMail collects every reason to mail the owner. It is only acted on later,
                // after the state, the owner's email and WantsNotification are also checked.
                bool SendMail = false;
                // messageToDisplay becomes the public message text: the user's typed text followed
                // by the visible change list. If it stays empty, no public message row is added
                // and the modified-by fields are not touched.
                string messageToDisplay = string.Empty;
                // checkedChangesLog gathers only area, resolution and attachment changes. It is
                // later appended to inMessageToAdd, so these changes reach the mail body and mark
                // the public message as carrying user text.
                string checkedChangesLog = string.Empty;
                if (!string.IsNullOrEmpty(inMessageToAdd))
                {
                    messageToDisplay = inMessageToAdd;
                    // Typed text only triggers a mail when the owner exists and is not the person
                    // writing it, so nobody is mailed about their own message.
                    if (contactToNotify != null && inContactId != contactToNotify.Id)
                    {
                        SendMail = true;
                    }
                }
                // changesLog gathers the changes that are only recorded in a private message
                // (interlocutor, support, developer, MS priorities, hours, comments, links). None
                // of them set SendMail.
                string changesLog = string.Empty;
                // These stay null unless the application changed. The mail step reuses them when
                // present and otherwise looks them up itself.
                Application newApplication = null;
                Product newProduct = null;

                //to know if update has really changed values, compare original request to modified request
                if (ioRequest.State != 1 || originalRequest.State == 6) //states=New, Deleted
                {
                    // The comparison block is skipped only when the request is being set to state
                    // 1 and was not stored as state 6. For example, a request saved again as 1
                    // records only the typed text and link changes, while a move from 6 back to 1
                    // is fully compared and logged.
                    string userLog = string.Empty;
                    //same order as in form
                    if (originalRequest.State != ioRequest.State)
                    {
                        // State names come from MailService so the log matches the wording used in
                        // mails. Each entry ends with " - ", which is trimmed from the last one
                        // later.
                        userLog += "State switched from " + MailService.GetRequestStateDisplayName(originalRequest.State) + " to " + MailService.GetRequestStateDisplayName(ioRequest.State) + " - ";
                        // Only a real state change reaches this switch. Moving into 3, 4, 8, 10,
                        // 11 or 12 always mails the owner, whoever made the change, while moving
                        // into 6 mails only when contact 117 made it. Other states leave SendMail
                        // as it was.
                        switch (ioRequest.State)
                        {
                            case 3: //Support
                            #region statewithmsg
                            case 4: //QA
                            case 8: //QA_Open (simulation)
                            case 10: //Waiting_Contact
                            case 11: //Info_Provided
                            case 12: //Final_Check
                                #endregion
                                #region mailifstatewithmsg
                                SendMail = true;
                                #endregion
                                break;
                            case 6: //Pending (path 1: stateaction=Closing from Query)
                                #region mailifclosebymgr
                                if (inContactId == 117)
                                {
                                    SendMail = true;
                                }
                                #endregion
                                break;
                        }
                    }
                    // The title is cut to 100 characters before it is compared, so a 150-character
                    // edit is stored and logged as its first 100 characters. This happens only on
                    // this path; on the skipped state-1 path the title is saved uncut.
                    if (ioRequest.Title.Length > 100)
                    {
                        ioRequest.Title = ioRequest.Title.Substring(0, 100);
                    }
                    // Free-text values are HTML-encoded because userLog ends up inside a span in
                    // the message text. Names looked up from the database are inserted without
                    // encoding.
                    if (originalRequest.Title != ioRequest.Title)
                    {
                        userLog += "Title switched from \"" + HttpUtility.HtmlEncode(originalRequest.Title) + "\" to \"" + HttpUtility.HtmlEncode(ioRequest.Title) + "\" - ";
                    }
                    // A change of application always sets SendMail, with no check on who made the
                    // change. The product is logged only when the two applications belong to
                    // different products, but the application line is always added.
                    if (originalRequest.ApplicationId != ioRequest.ApplicationId)
                    {
                        Application originalApplication = db.Applications.Find(originalRequest.ApplicationId);
                        newApplication = db.Applications.Find(ioRequest.ApplicationId);
                        Product originalProduct = db.Products.Find(originalApplication.ProductId);
                        newProduct = db.Products.Find(newApplication.ProductId);
                        if (originalProduct.Id != newProduct.Id)
                        {
                            userLog += "Product switched from " + originalProduct.Name + " to " + newProduct.Name + " - ";
                        }
                        userLog += "Application switched from " + originalApplication.Name + " to " + newApplication.Name + " - ";
                        SendMail = true; //Mail to Visa, Product Manager
                    }
                    // Null area ids show as "none". An area change is also copied to
                    // checkedChangesLog, so it appears in the mail body, and it triggers mail only
                    // when someone other than the owner made it.
                    if (originalRequest.AreaId != ioRequest.AreaId)
                    {
                        string originalAreaName = originalRequest.AreaId == null ? "none" : db.Areas.Find(originalRequest.AreaId).Name;
                        string newAreaName = ioRequest.AreaId == null ? "none" : db.Areas.Find(ioRequest.AreaId).Name;
                        userLog += "Area switched from " + originalAreaName + " to " + newAreaName + " - ";
                        checkedChangesLog += Environment.NewLine + "Area switched from " + originalAreaName + " to " + newAreaName;
                        if (contactToNotify != null && inContactId != contactToNotify.Id)
                        {
                            SendMail = true; //mail to Visa, Product Manager
                        }
                    }
                    // Unlike the nullable fields around it, both version ids are looked up
                    // directly, with no "none" fallback.
                    if (originalRequest.VersionId != ioRequest.VersionId)
                    {
                        userLog += "Version switched from " + db.Versions.Find(originalRequest.VersionId).Name + " to " + db.Versions.Find(ioRequest.VersionId).Name + " - ";
                    }
                    // A change to the resolved or backported version always sets SendMail. The
                    // mail step reads these version names again to pass old and new values to the
                    // mail body.
                    if (originalRequest.ResolvedVersionId != ioRequest.ResolvedVersionId)
                    {
                        string originalResolvedVersion = originalRequest.ResolvedVersionId == null ? "none" : db.Versions.Find(originalRequest.ResolvedVersionId).Name;
                        string newResolvedVersion = ioRequest.ResolvedVersionId == null ? "none" : db.Versions.Find(ioRequest.ResolvedVersionId).Name;
                        userLog += "Resolved version switched from " + originalResolvedVersion + " to " + newResolvedVersion + " - ";
                        SendMail = true;
                    }
                    if (originalRequest.AlsoResolvedInVersionId != ioRequest.AlsoResolvedInVersionId)
                    {
                        string originalAlsoResolvedVersion = originalRequest.AlsoResolvedInVersionId == null ? "none" : db.Versions.Find(originalRequest.AlsoResolvedInVersionId).Name;
                        string newAlsoResolvedVersion = ioRequest.AlsoResolvedInVersionId == null ? "none" : db.Versions.Find(ioRequest.AlsoResolvedInVersionId).Name;
                        userLog += "Backported version switched from " + originalAlsoResolvedVersion + " to " + newAlsoResolvedVersion + " - ";
                        SendMail = true;
                    }
                    if (originalRequest.Reference != ioRequest.Reference)
                    {
                        userLog += "Reference switched from \"" + HttpUtility.HtmlEncode(originalRequest.Reference) + "\" to \"" + HttpUtility.HtmlEncode(ioRequest.Reference) + "\" - ";
                    }
                    // Priority is nullable and shown as its number, or "none".
                    if (originalRequest.Priority != ioRequest.Priority)
                    {
                        string originalPriority = originalRequest.Priority == null ? "none" : originalRequest.Priority.ToString();
                        string newPriority = ioRequest.Priority == null ? "none" : ioRequest.Priority.ToString();
                        userLog += "Priority switched from " + originalPriority + " to " + newPriority + " - ";
                    }
                    if (originalRequest.Category != ioRequest.Category)
                    {
                        userLog += "Category switched from \"" + HttpUtility.HtmlEncode(originalRequest.Category) + "\" to \"" + HttpUtility.HtmlEncode(ioRequest.Category) + "\" - ";
                    }
                    if (originalRequest.Type != ioRequest.Type)
                    {
                        // Type and severity are stored as numbers and shown through the
                        // RequestType and Severity enum names.
                        userLog += "Type switched from " + Enum.GetName(typeof(RequestType), originalRequest.Type) + " to " + Enum.GetName(typeof(RequestType), ioRequest.Type) + " - ";
                    }
                    if (originalRequest.Severity != ioRequest.Severity)
                    {
                        userLog += "Severity switched from " + Enum.GetName(typeof(Severity), originalRequest.Severity) + " to " + Enum.GetName(typeof(Severity), ioRequest.Severity) + " - ";
                    }
                    // A checked type or severity is logged only when it is set to a value.
                    // Clearing it to null changes the stored field without any log entry.
                    if (originalRequest.CheckedType != ioRequest.CheckedType)
                    {
                        if (ioRequest.CheckedType != null)
                        {
                            string originalCheckedType = originalRequest.CheckedType == null ? "none" : Enum.GetName(typeof(RequestType), originalRequest.CheckedType);
                            userLog += "Aldaria type switched from " + originalCheckedType + " to " + Enum.GetName(typeof(RequestType), ioRequest.CheckedType) + " - ";
                        }
                    }
                    if (originalRequest.CheckedSeverity != ioRequest.CheckedSeverity)
                    {
                        if (ioRequest.CheckedSeverity != null)
                        {
                            string originalCheckedSeverity = originalRequest.CheckedSeverity == null ? "none" : Enum.GetName(typeof(Severity), originalRequest.CheckedSeverity);
                            userLog += "Aldaria severity switched from " + originalCheckedSeverity + " to " + Enum.GetName(typeof(Severity), ioRequest.CheckedSeverity) + " - ";
                        }
                    }
                    // Seller company is looked up directly on both sides, while the seller and
                    // customer contacts and the customer company fall back to "none" when null.
                    if (originalRequest.SellerCompanyId != ioRequest.SellerCompanyId)
                    {
                        userLog += "Seller company switched from " + db.Companies.Find(originalRequest.SellerCompanyId).Name + " to " + db.Companies.Find(ioRequest.SellerCompanyId).Name + " - ";
                    }
                    if (originalRequest.SellerContactId != ioRequest.SellerContactId)
                    {
                        string originalSellerContact = originalRequest.SellerContactId == null ? "none" : db.Contacts.Find(originalRequest.SellerContactId).Name;
                        string newSellerContact = ioRequest.SellerContactId == null ? "none" : db.Contacts.Find(ioRequest.SellerContactId).Name;
                        userLog += "Seller contact switched from " + originalSellerContact + " to " + newSellerContact + " - ";
                    }
                    if (originalRequest.CustomerCompanyId != ioRequest.CustomerCompanyId)
                    {
                        string originalCustomerCompany = originalRequest.CustomerCompanyId == null ? "none" : db.Companies.Find(originalRequest.CustomerCompanyId).Name;
                        string newCustomerCompany = ioRequest.CustomerCompanyId == null ? "none" : db.Companies.Find(ioRequest.CustomerCompanyId).Name;
                        userLog += "Customer company switched from " + originalCustomerCompany + " to " + newCustomerCompany + " - ";
                    }
                    if (originalRequest.CustomerContactId != ioRequest.CustomerContactId)
                    {
                        string originalCompanyContact = originalRequest.CustomerContactId == null ? "none" : db.Contacts.Find(originalRequest.CustomerContactId).Name;
                        string newCompanyContact = ioRequest.CustomerContactId == null ? "none" : db.Contacts.Find(ioRequest.CustomerContactId).Name;
                        userLog += "Customer contact switched from " + originalCompanyContact + " to " + newCompanyContact + " - ";
                    }
                    // Interlocutor and support changes go to changesLog, so they appear only in
                    // the private message and never in the mail.
                    if (originalRequest.InterlocutorId != ioRequest.InterlocutorId)
                    {
                        string originalInterlocutorId = originalRequest.InterlocutorId == null ? "none" : db.Contacts.Find(originalRequest.InterlocutorId).Name;
                        string newInterlocutorId = ioRequest.InterlocutorId == null ? "none" : db.Contacts.Find(ioRequest.InterlocutorId).Name;
                        changesLog += "Interlocutor switched from " + originalInterlocutorId + " to " + newInterlocutorId + " - ";
                    }
                    if (originalRequest.SupportContactId != ioRequest.SupportContactId)
                    {
                        string originalSupportContact = originalRequest.SupportContactId == null ? "none" : db.Contacts.Find(originalRequest.SupportContactId).Name;
                        string newSupportContact = ioRequest.SupportContactId == null ? "none" : db.Contacts.Find(ioRequest.SupportContactId).Name;
                        changesLog += "Support switched from " + originalSupportContact + " to " + newSupportContact + " - ";
                    }
                    // Description changes are logged without their content. Workaround, resolution
                    // and the comment fields further down are logged only when the new value is
                    // non-empty, so clearing them leaves no entry.
                    if (originalRequest.Description != ioRequest.Description)
                    {
                        userLog += "Description changed - ";
                    }
                    if (!string.IsNullOrEmpty(ioRequest.Workaround) && originalRequest.Workaround != ioRequest.Workaround)
                    {
                        userLog += "Workaround changed - ";
                    }
                    if (originalRequest.ResolutionType != ioRequest.ResolutionType)
                    {
                        string oldRequestResolutionType = originalRequest.ResolutionType == null ? "none" : Enum.GetName(typeof(ResolutionType), originalRequest.ResolutionType);
                        string newRequestResolutionType = ioRequest.ResolutionType == null ? "none" : Enum.GetName(typeof(ResolutionType), ioRequest.ResolutionType);
                        userLog += "Resolution type switched from " + oldRequestResolutionType + " to " + newRequestResolutionType + " - ";
                    }
                    // A changed resolution goes to all three places: the public log,
                    // checkedChangesLog for the mail body, and SendMail when someone other than
                    // the owner made the change.
                    if (!string.IsNullOrEmpty(ioRequest.Resolution) && originalRequest.Resolution != ioRequest.Resolution)
                    {
                        userLog += "Resolution changed - ";
                        checkedChangesLog += Environment.NewLine + "Resolution changed";
                        if (contactToNotify != null && inContactId != contactToNotify.Id)
                        {
                            SendMail = true; //mail to Visa, Product Manager
                        }
                    }
                    if (!string.IsNullOrEmpty(ioRequest.SupportComment) && originalRequest.SupportComment != ioRequest.SupportComment)
                    {
                        changesLog += "Support comment changed - ";
                    }
                    // The MS priority, sub-priority, hours, support time and developer changes are
                    // private-only entries.
                    if (originalRequest.CheckedPriority != ioRequest.CheckedPriority)
                    {
                        string oriCP = originalRequest.CheckedPriority == null ? "none" : originalRequest.CheckedPriority.ToString();
                        string newCP = ioRequest.CheckedPriority == null ? "none" : ioRequest.CheckedPriority.ToString();
                        changesLog += "Priority (MS) switched from " + oriCP + " to " + newCP + " - ";
                    }
                    if (originalRequest.CheckedSubPriority != ioRequest.CheckedSubPriority)
                    {
                        string oriSCP = originalRequest.CheckedSubPriority == null ? "none" : originalRequest.CheckedSubPriority.ToString();
                        string newSCP = ioRequest.CheckedSubPriority == null ? "none" : ioRequest.CheckedSubPriority.ToString();
                        changesLog += "SubPriority (MS) switched from " + oriSCP + " to " + newSCP + " - ";
                    }
                    if (originalRequest.EstimatedHours != ioRequest.EstimatedHours)
                    {
                        string oriEH = originalRequest.EstimatedHours == null ? "none" : originalRequest.EstimatedHours.ToString();
                        string newEH = ioRequest.EstimatedHours == null ? "none" : ioRequest.EstimatedHours.ToString();
                        changesLog += "Estimated hours switched from " + oriEH + " to " + newEH + " - ";

                        // The estimate mail goes out only when the person who changed the hours is
                        // the request's developer. It goes out as soon as this point is reached,
                        // before the rest of the update is saved.
                        if (inContactId == ioRequest.DeveloperContactId)
                        {
                            //sends mail to the user who requested the estimate
                            foreach (Message m in GeneralService.GetMessages(ioRequest.Id))
                            {
                                // Messages are scanned in the order GeneralService.GetMessages
                                // returns them. The first one whose text starts with this marker
                                // identifies the requester, and the break stops after that single
                                // mail.
                                if (m.Text.StartsWith("Ask estimate sent to "))
                                {
                                    // The subject and body are written in French. The body quotes
                                    // the hours, the day figure and the developer's name.
                                    string subject = "Devis réalisé TR" + ioRequest.Id + " : " + ioRequest.Title;
                                    string devPrenomNom = "Développeur non renseigné";

                                    // The developer id was already matched to inContactId, so it
                                    // is normally set. The fallback text is kept if the contact
                                    // lookup returns null.
                                    if (ioRequest.DeveloperContactId != null)
                                    {
                                        Contact devContact = ContactService.GetContactById((int)ioRequest.DeveloperContactId);
                                        if (devContact != null)
                                            devPrenomNom = devContact.Name;
                                    }

                                    // The cast to decimal? makes the division exact. For example,
                                    // 12 hours gives 1.5 rather than the 1 that integer division
                                    // would give. A null EstimatedHours makes the day figure
                                    // empty.
                                    string body =
                                        "Bonjour," + Environment.NewLine + Environment.NewLine +
                                        "Le devis concernant la demande TopTrack TR" + ioRequest.Id + " est de " + ioRequest.EstimatedHours + " heures (" + string.Format("{0} jours).", ((decimal?)ioRequest.EstimatedHours / days)) + " Il a été rempli par " + devPrenomNom + ". Vous pouvez y accéder en cliquant sur un des liens suivants :" + Environment.NewLine + Environment.NewLine +
                                        "Extranet : https://extranet.example/Request/Edit/" + ioRequest.Id + Environment.NewLine + Environment.NewLine +
                                        "Cordialement," + Environment.NewLine + Environment.NewLine +
                                        "TopTrack" + Environment.NewLine + Environment.NewLine +
                                        "--- Ce message est un message automatique, veuillez ne pas répondre à ce message ---";

                                    MailService.SendEmail(m.Contact, null, subject, body, ioRequest.Id);
                                    break;
                                }
                            }
                        }
                    }
                    if (originalRequest.SupportMinutes != ioRequest.SupportMinutes)
                    {
                        string oriSM = originalRequest.SupportMinutes == null ? "none" : originalRequest.SupportMinutes.ToString();
                        string newSM = ioRequest.SupportMinutes == null ? "none" : ioRequest.SupportMinutes.ToString();
                        changesLog += "Support time switched from " + oriSM + " to " + newSM + " - ";
                    }
                    if (originalRequest.DeveloperContactId != ioRequest.DeveloperContactId)
                    {
                        string originalDeveloper = originalRequest.DeveloperContactId == null ? "none" : db.Contacts.Find(originalRequest.DeveloperContactId).Name;
                        string newDeveloper = ioRequest.DeveloperContactId == null ? "none" : db.Contacts.Find(ioRequest.DeveloperContactId).Name;
                        changesLog += "Developer switched from " + originalDeveloper + " to " + newDeveloper + " - ";
                    }
                    if (!string.IsNullOrEmpty(ioRequest.ManagerComment) && originalRequest.ManagerComment != ioRequest.ManagerComment)
                    {
                        changesLog += "Manager comment changed - ";
                    }
                    if (!string.IsNullOrEmpty(ioRequest.DeveloperComment) && originalRequest.DeveloperComment != ioRequest.DeveloperComment)
                    {
                        changesLog += "Developer comment changed - ";
                    }
                    // The attachment text goes into the mail body through checkedChangesLog. It
                    // triggers a mail only when the owner is not the uploader.
                    if (!string.IsNullOrEmpty(inAttachmentsMsg))
                    {
                        checkedChangesLog += Environment.NewLine + inAttachmentsMsg;
                        if (contactToNotify != null && inContactId != contactToNotify.Id)
                        {
                            SendMail = true;
                        }
                    }

                    // The attachment text is appended after the last " - ", so it becomes the
                    // final item of the public log.
                    userLog += inAttachmentsMsg;
                    //remove last try for uniformization
                    userLog = userLog.TrimEnd(new char[] { ' ', '-' });

                    // TrimEnd has already removed the trailing " - ". For example, "Title switched
                    // … - Description changed - " becomes "Title switched … - Description
                    // changed", and an all-unchanged request leaves an empty log and no changes
                    // line.
                    if (!string.IsNullOrEmpty(userLog))
                    {
                        // A blank line separates the typed text from the change list only when
                        // both are present.
                        if (messageToDisplay.Length > 0)
                        {
                            messageToDisplay += Environment.NewLine + Environment.NewLine;
                        }
                        messageToDisplay += "<span class=\"changes\">Changes: " + userLog + "</span>";
                    }
                    if (!string.IsNullOrEmpty(checkedChangesLog))
                    {
                        // inMessageToAdd is rewritten here and read afterwards by HasUserMessage,
                        // Read and the mail body. Area, resolution or attachment changes therefore
                        // count as user text even when nothing was typed.
                        if (!string.IsNullOrEmpty(inMessageToAdd))
                        {
                            inMessageToAdd = inMessageToAdd + Environment.NewLine + "Changes: " + checkedChangesLog;
                        }
                        else
                        {
                            inMessageToAdd = "Changes: " + checkedChangesLog;
                        }
                    }
                } //states=New, Deleted

                //Add new message
                if (!string.IsNullOrEmpty(messageToDisplay))
                {
                    // Read is true when there is no user text, or when the owner has no
                    // AspNetUsers row. Otherwise the message stays unread for the owner. The
                    // modified-by fields below are updated only together with this public message.
                    db.Messages.Add(new Message()
                    {
                        RequestId = ioRequest.Id,
                        ContactId = inContactId,
                        Date = DateTime.Now,
                        Text = messageToDisplay,
                        HasUserMessage = !string.IsNullOrEmpty(inMessageToAdd),
                        Read = (contactToNotify != null && db.AspNetUsers.FirstOrDefault(u => u.ContactId == contactToNotify.Id) == null) || string.IsNullOrEmpty(inMessageToAdd),
                        IsPrivate = false
                    });
                    ioRequest.ContactModified = null;
                    ioRequest.ModifiedById = inContactId;
                    ioRequest.ModifiedDate = DateTime.Now;
                }

                //send mail
                if (SendMail && ioRequest.State != 1 && contactToNotify != null && contactToNotify.Email != null && contactToNotify.WantsNotification)
                {
                    var oriRrv = originalRequest.ResolvedVersionId == null ? string.Empty : db.Versions.Find(originalRequest.ResolvedVersionId).Name;
                    var newRrv = ioRequest.ResolvedVersionId == null ? string.Empty : db.Versions.Find(ioRequest.ResolvedVersionId).Name;
                    var oriArv = originalRequest.AlsoResolvedInVersionId == null ? string.Empty : db.Versions.Find(originalRequest.AlsoResolvedInVersionId).Name;
                    var newArv = ioRequest.AlsoResolvedInVersionId == null ? string.Empty : db.Versions.Find(ioRequest.AlsoResolvedInVersionId).Name;

                    // The application and product are reused from the application-change branch.
                    // Otherwise they are found here from the current ApplicationId, because the
                    // subject always needs their names.
                    if (newApplication == null)
                    {
                        newApplication = db.Applications.Find(ioRequest.ApplicationId);
                    }
                    if (newProduct == null)
                    {
                        newProduct = db.Products.Find(newApplication.ProductId);
                    }

                    // The subject uses the checked type and severity when set, and falls back to
                    // the request's own Type and Severity otherwise.
                    byte checkedType = ioRequest.CheckedType == null ? ioRequest.Type : (byte)ioRequest.CheckedType;
                    byte checkedSeverity = ioRequest.CheckedSeverity == null ? ioRequest.Severity : (byte)ioRequest.CheckedSeverity;

                    // Version names use an empty string rather than "none" for null ids. The
                    // original state is passed so the body can describe the transition.
                    string mailBody = MailService.GetMailBody(contactToNotify, ioRequest.Id, ioRequest.State, originalRequest.State, inMessageToAdd, ioRequest.ResolutionType, oriRrv, newRrv, oriArv, newArv);
                    string mailSubject = MailService.GetMailSubject(ioRequest.Id, ioRequest.Reference, newProduct.Name, newApplication.Name, checkedType, checkedSeverity, ioRequest.Title);
                    MailService.SendEmail(contactToNotify, null, mailSubject, mailBody, ioRequest.Id);
                }

                // Link changes run on every update, including the skipped state-1 path. They come
                // after the mail, so they never affect whether a mail is sent or what it says.
                changesLog += AddOrModifyLinks(db, ioRequest, WorkItemId, HotlineId, TestTrackId, MSSharedId, TimeTrackId);

                //remove last try for uniformization
                changesLog = changesLog.TrimEnd(new char[] { ' ', '-' });

                //write in message to db
                if (!string.IsNullOrEmpty(changesLog))
                {
                    // The private change message is always marked read and has no user text, so it
                    // never counts as unread for anyone.
                    db.Messages.Add(new Message()
                    {
                        RequestId = ioRequest.Id,
                        ContactId = inContactId,
                        Date = DateTime.Now,
                        Text = "<span class=\"changes\">Changes: " + changesLog + "</span>",
                        HasUserMessage = false,
                        Read = true,
                        IsPrivate = true
                    });
                }
                //save new request to db
                db.Entry(originalRequest).CurrentValues.SetValues(ioRequest);
                // SetValues copies ioRequest's values onto the tracked originalRequest, so this
                // single SaveChanges writes the request update together with every message added
                // above.
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Deletes a request and its attachments, messages, links and emails in one save. The
        /// request's dependent rows are found by RequestId.
        /// </summary>
        public static void RemoveRequest(int inRequestId)
        {
            using (TopTrackEntities db = new TopTrackEntities())
            {
                // Each dependent set is materialised into a list before removal, so the entities
                // are enumerated outside the queries that loaded them. Empty lists simply remove
                // nothing.
                List<Attachment> RemoveAttachments = db.Attachments.Where(a => a.RequestId == inRequestId).ToList();
                List<Message> RemoveMessages = db.Messages.Where(m => m.RequestId == inRequestId).ToList();
                List<Link> RemoveLinks = db.Links.Where(l => l.RequestId == inRequestId).ToList();
                List<Email> RemoveEmails = db.Emails.Where(e => e.RequestId == inRequestId).ToList();

                foreach (Attachment a in RemoveAttachments)
                {
                    db.Attachments.Remove(a);
                }
                foreach (Message m in RemoveMessages)
                {
                    db.Messages.Remove(m);
                }
                foreach (Link l in RemoveLinks)
                {
                    db.Links.Remove(l);
                }
                foreach (Email e in RemoveEmails)
                {
                    db.Emails.Remove(e);
                }
                // If no request has this id, FirstOrDefault yields null and Remove throws. The
                // catch swallows that, so the dependent rows found above are still deleted by the
                // save below.
                try
                {
                    Request r = db.Requests.FirstOrDefault(re => re.Id == inRequestId);
                    db.Requests.Remove(r);
                }
                catch
                {
                    //Request doesn't exists --> do nothing
                }
                // A single SaveChanges applies every removal, so no partly deleted request is
                // written by this method.
                db.SaveChanges();
            }
        }
    }
}
