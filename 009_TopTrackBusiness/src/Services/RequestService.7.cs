using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using TopTrack.Business.API;
using TopTrack.Business.Models;

namespace TopTrack.Business.Services
{
    /// <summary>
    /// The helpers the other pieces of RequestService share: the state workflow, links, read marks
    /// and the request filters, built as SQL text for the Sql* and DataSource listings and as LINQ
    /// for GetFilteredRequestsAndStatistics.
    /// </summary>
    public static partial class RequestService
    {
        /// <summary>
        /// Request states as the DataSource listing names them: Opened and Delivered are the
        /// states the support team has to act on (State.Submitted and State.ResolutionInfo), and
        /// Untreated is the statistics key of the unread requests.
        /// </summary>
        public enum RequestStates : byte
        {
            Untreated = 0,
            Opened = 2,
            Delivered = 9,
        }

        #region State workflow

        /// <summary>
        /// Applies the user's action to the request state and stamps the stage reached: "Create"
        /// keeps it as a draft, "Send" submits it, "Read" by the support team marks a submitted
        /// request checked, "Modify" keeps the state the form gave. Each stage gets its by-id and
        /// date once, when the request first reaches it.
        /// </summary>
        private static void ChangeState(Request ioRequest, string inAction, int inContactId)
        {
            DateTime lNow = DateTime.Now;
            switch (inAction)
            {
                case "Create":
                    ioRequest.State = (byte)State.Draft;
                    break;
                case "Send":
                    ioRequest.State = (byte)State.Submitted;
                    break;
                case "Read":
                    if (ioRequest.State == (byte)State.Submitted && ContactService.IsSupportContact(ContactService.GetContactById(inContactId)))
                    {
                        ioRequest.State = (byte)State.Checked;
                    }
                    break;
            }
            // A request not saved yet (AddRequest) is created by the contact, unless the caller says who.
            if (ioRequest.Id == 0 && ioRequest.CreatedById == 0)
            {
                ioRequest.CreatedById = inContactId;
                ioRequest.CreatedDate = lNow;
            }
            switch ((State)ioRequest.State)
            {
                case State.Submitted:
                    if (ioRequest.SubmittedById == null) { ioRequest.SubmittedById = inContactId; ioRequest.SubmittedDate = lNow; }
                    break;
                case State.Checked:
                    if (ioRequest.CheckedById == null) { ioRequest.CheckedById = inContactId; ioRequest.CheckedDate = lNow; }
                    break;
                case State.Resolved:
                    if (ioRequest.ResolvedById == null) { ioRequest.ResolvedById = inContactId; ioRequest.ResolvedDate = lNow; }
                    break;
                case State.Closed:
                    if (ioRequest.ClosedById == null) { ioRequest.ClosedById = inContactId; ioRequest.ClosedDate = lNow; }
                    break;
            }
        }

        /// <summary>
        /// The contact who handles the request and is notified of its changes: the interlocutor,
        /// else the seller contact (as the interlocutor filter reads it); null when neither is set.
        /// The contact comes with its company, which the mail body reads.
        /// </summary>
        private static Contact GetRequestOwner(Request inRequest)
        {
            int? lOwnerId = inRequest.InterlocutorId ?? inRequest.SellerContactId;
            return lOwnerId.HasValue ? ContactService.GetContactById(lOwnerId.Value) : null;
        }

        #endregion

        #region Links and messages

        /// <summary>
        /// Adds, changes or removes (empty id) the request's link of each kind; a null id leaves
        /// that kind as it is. Returns the changes for the private log, each ending with " - ".
        /// The caller saves.
        /// </summary>
        private static string AddOrModifyLinks(TopTrackEntities inDb, Request inRequest, string inWorkItemId, string inHotlineId, string inTestTrackId, string inMSSharedId, string inTimeTrackId)
        {
            string lLog = string.Empty;
            // In the order of LinkType: WorkItem = 1 ... TimeTrack = 5.
            string[] lTargetIds = { inWorkItemId, inHotlineId, inTestTrackId, inMSSharedId, inTimeTrackId };
            for (byte lType = 1; lType <= lTargetIds.Length; lType++)
            {
                string lNewId = lTargetIds[lType - 1];
                Link lLink = lNewId == null ? null : inDb.Links.FirstOrDefault(l => l.RequestId == inRequest.Id && l.TargetType == lType);
                string lOldId = lLink == null ? string.Empty : lLink.TargetId;
                if (lNewId == null || lNewId == lOldId)
                {
                    continue;
                }
                if (lLink == null)
                {
                    inDb.Links.Add(new Link { RequestId = inRequest.Id, TargetType = lType, TargetId = lNewId });
                }
                else if (lNewId.Length == 0)
                {
                    inDb.Links.Remove(lLink);
                }
                else
                {
                    lLink.TargetId = lNewId;
                }
                lLog += Enum.GetName(typeof(LinkType), lType) + " switched from " + (lOldId.Length == 0 ? "none" : lOldId) + " to " + (lNewId.Length == 0 ? "none" : lNewId) + " - ";
            }
            return lLog;
        }

        /// <summary>
        /// Marks read the messages of the request that the other side wrote: a support contact
        /// reads what customers and resellers wrote, the others read what the support team wrote.
        /// </summary>
        private static void MarkMessagesAsRead(int inContactId, int inRequestId)
        {
            using (var lDb = new TopTrackEntities())
            {
                bool lIsSupport = ContactService.IsSupportContact(lDb, inContactId);
                foreach (Message lMessage in lDb.Messages.Where(m => m.RequestId == inRequestId && !m.Read
                    && m.Contact.AspNetUsers.Any(u => u.AspNetRoles.Any(r => r.Name == "Support")) != lIsSupport).ToList())
                {
                    lMessage.Read = true;
                }
                lDb.SaveChanges();
            }
        }

        #endregion

        #region Request filters

        /// <summary>
        /// The requests with messages the user's side has not read (see MarkMessagesAsRead), among
        /// those the user's roles show; outside the support team, only the user's own requests.
        /// LINQ twin of CreateUnreadRequest.
        /// </summary>
        private static IQueryable<RequestLight> GetUnreadRequests(TopTrackEntities inCtx, IPrincipal inUser, Contact inUserContact, int inSupportDomainId, int inManagerDomainId)
        {
            bool lIsSupport = inUser.IsInRole("Support");
            int lContactId = inUserContact.Id;
            var lUnreadMessages = inCtx.Messages.Where(m => !m.Read && m.Contact.AspNetUsers.Any(u => u.AspNetRoles.Any(r => r.Name == "Support")) != lIsSupport);
            return GetFilteredRequestsByComboboxes(inCtx, inUser, inUserContact, inSupportDomainId, inManagerDomainId, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, null, string.Empty)
                .Where(r => (lIsSupport || r.InterlocutorId == lContactId || r.SellerId == lContactId || r.CustomerId == lContactId)
                            && lUnreadMessages.Any(m => m.RequestId == r.Id));
        }

        /// <summary>
        /// SQL of the unread requests (same rule as GetUnreadRequests): with inCount their number,
        /// with inCount and inForUnion their ids (to be counted with another UNION half), else
        /// their grid rows (the columns of GetCompleteSqlRequest).
        /// </summary>
        private static string CreateUnreadRequest(IPrincipal inUser, Contact inUserContact, int inSupportDomainId, int inManagerDomainId, bool inCount, bool inForUnion)
        {
            bool lIsSupport = inUser.IsInRole("Support");
            List<string> lConditions = new List<string>();
            AddRequestFilterComboboxes(inUser, inUserContact, inSupportDomainId, inManagerDomainId, -1, -1, -1, -1, -1, -1, -1, -1, null, -1, null, -1, null, null, ref lConditions);
            if (!lIsSupport)
            {
                lConditions.Add(string.Format("(Requests.InterlocutorId = {0} OR Requests.SellerContactId = {0} OR Requests.CustomerContactId = {0})", inUserContact.Id));
            }
            // A message is unread for the support team when a non-support contact wrote it, and
            // the other way round.
            lConditions.Add("EXISTS (SELECT Messages.Id FROM Messages WHERE Messages.RequestId = Requests.Id AND Messages.[Read] = 0 AND " + (lIsSupport ? "NOT " : string.Empty) +
                "EXISTS (SELECT AspNetUsers.Id FROM AspNetUsers JOIN AspNetUserRoles ON AspNetUserRoles.UserId = AspNetUsers.Id JOIN AspNetRoles ON AspNetRoles.Id = AspNetUserRoles.RoleId" +
                " WHERE AspNetUsers.ContactId = Messages.ContactId AND AspNetRoles.Name = 'Support'))");
            string lSelect = !inCount ? GetCompleteSqlRequest() : inForUnion ? "SELECT distinct Requests.Id FROM Requests" : "SELECT COUNT(Requests.Id) FROM Requests";
            return lSelect + " WHERE " + string.Join(" AND ", lConditions);
        }

        /// <summary>
        /// Adds to ioConditions the SQL conditions on table Requests for the filter comboboxes
        /// (SQL twin of GetFilteredRequestsByComboboxes, with the application and state lists):
        /// an id of 0 or less adds no condition unless said otherwise, and the roles of the user
        /// choose the requests shown as there. The text is searched as a literal, the callers
        /// giving the SQL no parameters.
        /// </summary>
        private static void AddRequestFilterComboboxes(IPrincipal inUser, Contact inUserContact, int inSupportDomainId, int inManagerDomainId, int inSellerCompanyId, int inSellerContactId,
            int inCustomerCompanyId, int inCustomerContactId, int inInterlocutorId, int inTypeId, int inProductId, int inApplicationId, List<int> inApplicationIds, int inAreaId,
            List<int> inStateIds, int inResolvedIn, int? inMaxPriority, string inContainsText, ref List<string> ioConditions)
        {
            bool lIsEditor = inUserContact.Company.Type == (byte)ECompanyType.Editor;
            if (!string.IsNullOrEmpty(inContainsText))
            {
                string lLike = "LIKE N'%" + inContainsText.Replace("'", "''").Replace("[", "[[]").Replace("%", "[%]").Replace("_", "[_]") + "%'";
                ioConditions.Add("(Requests.Description " + lLike + " OR Requests.Workaround " + lLike + " OR Requests.Resolution " + lLike +
                    (lIsEditor || inUserContact.Company.Type == (byte)CompanyType.Reseller ? " OR Requests.ResellerNotes " + lLike : string.Empty) +
                    (lIsEditor ? " OR Requests.SupportComment " + lLike + " OR Requests.ManagerComment " + lLike + " OR Requests.DeveloperComment " + lLike : string.Empty) + ")");
            }
            // Support sees all but the enhancements from state 4 (Checked) on, except 12
            // (Investigation); managers see only those. A domain id of 0 means all domains, a
            // negative one drops that role's set; with both sets the request may be in either.
            string lSupport = null, lManager = null;
            if (inUser.IsInRole("Support") && inSupportDomainId >= 0)
            {
                lSupport = "(Requests.State < 4 OR Requests.State = 12 OR ISNULL(Requests.CheckedType, Requests.Type) <> 3)" +
                    (inSupportDomainId > 0 ? " AND Requests.ApplicationId IN (SELECT Applications.Id FROM Applications WHERE Applications.SupportDomainId = " + inSupportDomainId + ")" : string.Empty);
            }
            if (inUser.IsInRole("Manager") && inManagerDomainId >= 0)
            {
                lManager = "Requests.State >= 4 AND Requests.State <> 12 AND ISNULL(Requests.CheckedType, Requests.Type) = 3" +
                    (inManagerDomainId > 0 ? " AND Requests.ApplicationId IN (SELECT Applications.Id FROM Applications WHERE Applications.ManagerDomainId = " + inManagerDomainId + ")" : string.Empty);
            }
            if (lSupport != null || lManager != null)
            {
                ioConditions.Add(lSupport != null && lManager != null ? "((" + lSupport + ") OR (" + lManager + "))" : "(" + (lSupport ?? lManager) + ")");
            }
            if (inSellerCompanyId > 0)
            {
                ioConditions.Add("Requests.SellerCompanyId = " + inSellerCompanyId);
            }
            if (inSellerContactId > 0)
            {
                ioConditions.Add("Requests.SellerContactId = " + inSellerContactId);
            }
            if (inCustomerCompanyId > 0)
            {
                ioConditions.Add("Requests.CustomerCompanyId = " + inCustomerCompanyId);
            }
            if (inCustomerContactId > 0)
            {
                ioConditions.Add("Requests.CustomerContactId = " + inCustomerContactId);
            }
            // Outside the editor company, a seller's or customer's requests are those with no
            // interlocutor.
            if (!lIsEditor && (inSellerContactId >= 0 || inCustomerContactId >= 0) || inInterlocutorId == 0)
            {
                ioConditions.Add("Requests.InterlocutorId IS NULL");
            }
            if (inInterlocutorId > 0)
            {
                ioConditions.Add("(Requests.InterlocutorId = " + inInterlocutorId + " OR (Requests.InterlocutorId IS NULL AND Requests.SellerContactId = " + inInterlocutorId + "))");
            }
            if (inTypeId > 0)
            {
                ioConditions.Add("ISNULL(Requests.CheckedType, Requests.Type) = " + inTypeId);
            }
            if (inProductId > 0)
            {
                ioConditions.Add("Requests.ApplicationId IN (SELECT Applications.Id FROM Applications WHERE Applications.ProductId = " + inProductId + ")");
            }
            if (inApplicationId > 0)
            {
                ioConditions.Add("Requests.ApplicationId = " + inApplicationId);
            }
            if (inApplicationIds != null && inApplicationIds.Count > 0)
            {
                ioConditions.Add("Requests.ApplicationId IN (" + string.Join(", ", inApplicationIds) + ")");
            }
            if (inAreaId > 0)
            {
                ioConditions.Add("Requests.AreaId = " + inAreaId);
            }
            if (inStateIds != null && inStateIds.Count > 0)
            {
                ioConditions.Add("Requests.State IN (" + string.Join(", ", inStateIds) + ")");
            }
            if (inResolvedIn > 0)
            {
                ioConditions.Add("Requests.ResolvedVersionId = " + inResolvedIn);
            }
            // Only editor users filter on the checked priority; a request without one is left out.
            if (lIsEditor && inMaxPriority.HasValue)
            {
                ioConditions.Add("Requests.CheckedPriority <= " + inMaxPriority.Value);
            }
        }

        /// <summary>
        /// Appends to inSql (a SELECT with its FROM) the WHERE of the filter comboboxes and of the
        /// filter button: "Open" leaves out drafts and finished requests (as in
        /// GetFilteredRequestsAndStatistics), "All" or none adds nothing, any other is a State
        /// name. With inOrderByIdDesc the newest requests come first.
        /// </summary>
        private static string AddRequestFilter(IPrincipal inUser, string inSql, Contact inUserContact, int inSupportDomainId, int inManagerDomainId, int inSellerCompanyId, int inSellerContactId,
            int inCustomerCompanyId, int inCustomerContactId, int inInterlocutorId, int inTypeId, int inProductId, int inApplicationId, List<int> inApplicationIds, int inAreaId,
            List<int> inStateIds, int inResolvedIn, int? inMaxPriority, string inContainsText, string inFilter, bool inOrderByIdDesc)
        {
            List<string> lConditions = new List<string>();
            AddRequestFilterComboboxes(inUser, inUserContact, inSupportDomainId, inManagerDomainId, inSellerCompanyId, inSellerContactId, inCustomerCompanyId, inCustomerContactId, inInterlocutorId, inTypeId,
                inProductId, inApplicationId, inApplicationIds, inAreaId, inStateIds, inResolvedIn, inMaxPriority, inContainsText, ref lConditions);
            if (inFilter == "Open")
            {
                lConditions.Add("Requests.State NOT IN (" + (byte)State.Closed + ", " + (byte)State.Resolved + ", " + (byte)State.Deleted + ", " + (byte)State.Draft + ")");
            }
            else if (!string.IsNullOrEmpty(inFilter) && inFilter != "All")
            {
                lConditions.Add("Requests.State = " + (byte)(State)Enum.Parse(typeof(State), inFilter));
            }
            string lSql = inSql + (lConditions.Count > 0 ? " WHERE " + string.Join(" AND ", lConditions) : string.Empty);
            return inOrderByIdDesc ? lSql + " ORDER BY Requests.Id DESC" : lSql;
        }

        #endregion
    }
}
