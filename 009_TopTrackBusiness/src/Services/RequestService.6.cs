/*
 * Nested private helper types for RequestService, with no logic beyond one SQL builder and one
 * comparer. RequestOverLight gets more request fields and a method that builds the SELECT over
 * Requests joined to contact and company names. The other classes are small shapes for state
 * counts, message lists and filtered or unread request projections. The comparer treats two
 * RequestLight objects as equal when their Id values match.
 */
using System;
using System.Collections.Generic;
using System.Web;
using TopTrack.Business.Models;

namespace TopTrack.Business.Services
{
    public static partial class RequestService
    {
        private partial class RequestOverLight
        {
            public int ModifiedById { get; set; }
            public DateTime ModifiedDate { get; set; }
            public DateTime? AskEstimateDate { get; set; }
            public string Category { get; set; }
            public int? DeveloperContactId { get; set; }
            public string Tags { get; set; }
            public int? CheckedSubPriority { get; set; }

            /// <summary>
            /// Returns the SELECT list, plus the FROM clause when inWithFrom is true. With
            /// inWithFrom false, the caller must add its own FROM, and that FROM must define the
            /// aliases C1 to C11, Comp1 and Comp2, because the column list refers to them.
            /// </summary>
            internal static string GetFullSqlRequest(bool inWithFrom = true)
            {
                // DISTINCT removes identical rows from the result. Contact and company columns are
                // returned as names under aliases such as CreatedBy or SellerCompany, not as their
                // ids.
                string sql = "SELECT distinct Requests.Id, Requests.State, Requests.Title, Requests.ApplicationId, Requests.AreaId, Requests.VersionId, Requests.Reference, Requests.Type, Requests.Severity, Requests.ResolutionType," +
                             " C1.Name as CreatedBy, Requests.CreatedDate, C2.Name as SubmittedBy, Requests.SubmittedDate, C3.Name as CheckedBy, Requests.CheckedType, Requests.CheckedDate, Requests.CheckedSeverity, C4.Name as ResolvedBy, Requests.ResolvedDate, Requests.ResolvedVersionId, Requests.AlsoResolvedInVersionId, C5.Name as ClosedBy, Requests.ClosedDate, Requests.Priority, C6.Name as Interlocutor, Comp1.Name as SellerCompany, Comp1.Color as SellerCompanyColor, Comp2.Name as CustomerCompany, C8.Name as CustomerContact, C7.Name as SellerContact, C9.Name as SupportContact," +
                             " Requests.CheckedPriority, Requests.EstimatedHours, Requests.SupportMinutes, C10.Name as ModifiedBy, Requests.ModifiedDate, AskEstimateDate, Requests.Category, C11.Name as DeveloperContact, Requests.Tags, Requests.CheckedSubPriority ";
                if (inWithFrom)
                {
                    // Every join is LEFT, so a request whose CreatedById, SellerCompanyId or other
                    // reference is null still appears. The matching name columns then come back
                    // null.
                    sql += " FROM Requests" +
                           " LEFT JOIN Contacts C1 ON C1.Id = Requests.CreatedById LEFT JOIN Contacts C2 ON C2.Id = Requests.SubmittedById LEFT JOIN Contacts C3 ON C3.Id = Requests.CheckedById LEFT JOIN Contacts C4 ON C4.Id = Requests.ResolvedById LEFT JOIN Contacts C5 ON C5.Id = Requests.ClosedById LEFT JOIN Contacts C6 ON C6.Id = Requests.InterlocutorId LEFT JOIN Contacts C7 ON C7.Id = Requests.SellerContactId LEFT JOIN Contacts C8 ON C8.Id = Requests.CustomerContactId LEFT JOIN Contacts C9 ON C9.Id = Requests.SupportContactId LEFT JOIN Contacts C10 ON C10.Id = Requests.ModifiedById LEFT JOIN Contacts C11 ON C11.Id = Requests.DeveloperContactId LEFT JOIN Companies Comp1 ON Comp1.Id = Requests.SellerCompanyId LEFT JOIN Companies Comp2 ON Comp2.Id = Requests.CustomerCompanyId ";
                }
                return sql;
            }
        }

        /// <summary>
        /// Holds one request State value with its Count.
        /// </summary>
        private class TupleCount
        {
            public byte State { get; set; }
            public int Count { get; set; }
        }

        private class UnreadMessageView
        {
            public IEnumerable<Message> Messages { get; set; }
        }

        private class FilteredRequestView
        {
            public int ApplicationSupportDomain { get; set; }
            public int ApplicationManagerDomain { get; set; }
            public int Product { get; set; }
            public int SellerCompanyId { get; set; }
            public int? CustomerCompanyId { get; set; }
            public RequestLight Request { get; set; }
        }

        private class UnreadRequestView
        {
            public AspNetUser Interlocutor { get; set; }
            public AspNetUser Seller { get; set; }
            public AspNetUser Customer { get; set; }
            public int MessageContactId { get; set; }
            public ICollection<AspNetRole> MessageContactRoles { get; set; }
            public int ApplicationSupportDomain { get; set; }
            public int ApplicationManagerDomain { get; set; }
            public RequestLight Request { get; set; }
        }

        /// <summary>
        /// Compares requests by Id only, so two instances with the same Id but different other
        /// fields count as duplicates, for example in Distinct.
        /// </summary>
        private class RequestLightEqualityComparer : IEqualityComparer<RequestLight>
        {
            public bool Equals(RequestLight x, RequestLight y)
            {
                // Id is read directly, so a null x or y throws NullReferenceException.
                return x.Id == y.Id;
            }

            public int GetHashCode(RequestLight obj)
            {
                // The hash uses only Id, which keeps it consistent with Equals: equal Ids give
                // equal hashes.
                return obj.Id.GetHashCode();
            }
        }

    }
}
