/*
 * Drives the request queries of RequestService up to the database and reads back the SQL they
 * would send, using SqlCapture. No server is needed for this. Most tests call the SQL-building
 * grid method with fixed arguments and vary the user, the contact, the text and the filter name.
 * The tests then check the WHERE clauses for escaping, role-dependent columns and filter states.
 * One test checks the Entity Framework mapping, one checks the LINQ listing, and one checks the
 * fields that AddRequest sets before saving.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Security.Principal;
using TopTrack.Business.Models;
using TopTrack.Business.Services;
using Xunit;

namespace TopTrack.Business.Tests
{
    /// <summary>
    /// The request jobs followed up to the database: the SQL they send is read off by SqlCapture.
    /// </summary>
    public class RequestServiceTests
    {
        /// <summary>
        /// A support-role user and a reseller user without roles, paired below with a contact from
        /// an Aldaria-type company and a contact from a reseller company.
        /// </summary>
        private static readonly IPrincipal mSupport = new GenericPrincipal(new GenericIdentity("support"), new[] { "Support" });
        private static readonly IPrincipal mReseller = new GenericPrincipal(new GenericIdentity("reseller"), new string[0]);
        private static readonly Contact mEditorContact = new Contact { Id = 5, Company = new Company { Type = (byte)CompanyType.Aldaria } };
        private static readonly Contact mResellerContact = new Contact { Id = 8, Company = new Company { Type = (byte)CompanyType.Reseller } };

        /// <summary>
        /// Returns the single SQL command that the grid call sends before SqlCapture stops it.
        /// </summary>
        private static string GridSql(IPrincipal inUser, Contact inContact, int inSellerContactId, string inText, string inFilter)
        {
            return SqlCapture.Of(Grid(inUser, inContact, inSellerContactId, inText, inFilter));
        }

        /// <summary>
        /// Apart from the parameters, the fixed values show up in the asserted SQL as
        /// SupportDomainId = 2, SellerCompanyId = 3, ApplicationId IN (4, 6) and CheckedPriority
        /// &lt;= 2. The out values are never read, because the call is stopped by an exception.
        /// </summary>
        private static Action Grid(IPrincipal inUser, Contact inContact, int inSellerContactId, string inText, string inFilter)
        {
            return () => RequestService.GetFilteredRequestsAndStatisticsSqlGrid(inUser, inContact, 2, -1, 3, inSellerContactId, -1, -1, -1, -1, -1, -1,
                new List<int> { 4, 6 }, -1, null, -1, 2, inText, inFilter, false, out var lRequests, out var lStatistics);
        }

        [Fact]
        public void ModelMapsEveryEntitySetToItsTables()
        {
            using (var lDb = new TopTrackEntities())
            {
                // Reads the conceptual-to-store mapping from the metadata of the context.
                var lMapping = (StorageMappingItemCollection)((IObjectContextAdapter)lDb).ObjectContext.MetadataWorkspace.GetItemCollection(DataSpace.CSSpace);
                var lErrors = new List<EdmSchemaError>();
                // GenerateViews fills the error list instead of throwing, so an entity set without
                // a valid table mapping shows up as a listed error.
                lMapping.GenerateViews(lErrors);

                Assert.Empty(lErrors);
            }
        }

        [Fact]
        public void GridOfTheSupportTeamFiltersCombosTextAndOpenRequests()
        {
            // The quote is doubled and % is wrapped in brackets, so SQL Server LIKE matches "it's
            // 50%" literally inside the N'%…%' pattern.
            string lSql = GridSql(mSupport, mEditorContact, -1, "it's 50%", "Open");

            Assert.StartsWith(RequestService_GetCompleteSqlRequest + " WHERE (Requests.Description LIKE N'%it''s 50[%]%' OR ", lSql);
            Assert.Contains(" OR Requests.SupportComment LIKE N'%it''s 50[%]%'", lSql);
            Assert.Contains(" AND ((Requests.State < 4 OR Requests.State = 12 OR ISNULL(Requests.CheckedType, Requests.Type) <> 3) AND Requests.ApplicationId IN (SELECT Applications.Id FROM Applications WHERE Applications.SupportDomainId = 2))", lSql);
            // The Open filter is expressed as the state exclusion NOT IN (6, 8, 7, 1), appended
            // after the combo filters and before the ordering.
            Assert.EndsWith(" AND Requests.SellerCompanyId = 3 AND Requests.ApplicationId IN (4, 6) AND Requests.CheckedPriority <= 2 AND Requests.State NOT IN (6, 8, 7, 1) ORDER BY Requests.Id DESC", lSql);
        }

        [Fact]
        public void GridOfAResellerShowsNoInterlocutorRequestsNorInternalNotes()
        {
            // A seller contact id of 0 together with the reseller user changes which columns and
            // clauses appear.
            string lSql = GridSql(mReseller, mResellerContact, 0, "x", "Resolved");

            Assert.Contains(" OR Requests.ResellerNotes LIKE N'%x%')", lSql);
            // Support comments and the priority limit are left out for a user without the Support
            // role.
            Assert.DoesNotContain("SupportComment", lSql);
            Assert.DoesNotContain("CheckedPriority <=", lSql);
            Assert.Contains(" AND Requests.InterlocutorId IS NULL AND ", lSql);
            Assert.EndsWith(" AND Requests.State = 8 ORDER BY Requests.Id DESC", lSql);
            // The capture stays active so that any command sent is stopped with SqlCaptured, which
            // is not an ArgumentException and would fail Assert.Throws; the unknown filter name
            // must therefore be rejected with an ArgumentException directly.
            using (new SqlCapture())
            {
                Assert.Throws<ArgumentException>(Grid(mReseller, mResellerContact, 0, "x", "Unknown"));
            }
        }

        [Fact]
        public void SupportPendingJoinsUnreadRequestsToThoseWaitingForSupport()
        {
            // With a null text, the second branch of the union begins with "WHERE  ((" with two
            // spaces, where the text clause would have been.
            string lSql = GridSql(mSupport, mEditorContact, -1, null, "SupportPending");

            Assert.StartsWith("SELECT * FROM ((" + RequestService_GetCompleteSqlRequest + " WHERE ", lSql);
            Assert.Contains(" AND EXISTS (SELECT Messages.Id FROM Messages WHERE Messages.RequestId = Requests.Id AND Messages.[Read] = 0 AND NOT EXISTS (", lSql);
            // SupportPending joins two complete queries with UNION and wraps them as a derived
            // table aliased Requests. The second branch keeps the states 2 and 9.
            Assert.EndsWith(") UNION (" + RequestService_GetCompleteSqlRequest + " WHERE  ((Requests.State < 4 OR Requests.State = 12 OR ISNULL(Requests.CheckedType, Requests.Type) <> 3) AND Requests.ApplicationId IN (SELECT Applications.Id FROM Applications WHERE Applications.SupportDomainId = 2)) AND Requests.SellerCompanyId = 3 AND Requests.ApplicationId IN (4, 6) AND Requests.CheckedPriority <= 2 AND (Requests.State = 2 OR Requests.State = 9))) Requests", lSql);
        }

        [Fact]
        public void UnreadRequestsOfAResellerAreItsOwnWithSupportMessages()
        {
            string lSql = GridSql(mReseller, mResellerContact, 0, null, "UnreadMessages");

            // For a reseller, unread means the contact is the interlocutor, seller contact or
            // customer contact of the request, and the request has an unread message whose author
            // is a user in the Support role.
            Assert.EndsWith(" WHERE (Requests.InterlocutorId = 8 OR Requests.SellerContactId = 8 OR Requests.CustomerContactId = 8) AND EXISTS (SELECT Messages.Id FROM Messages WHERE Messages.RequestId = Requests.Id AND Messages.[Read] = 0 AND EXISTS (SELECT AspNetUsers.Id FROM AspNetUsers JOIN AspNetUserRoles ON AspNetUserRoles.UserId = AspNetUsers.Id JOIN AspNetRoles ON AspNetRoles.Id = AspNetUserRoles.RoleId WHERE AspNetUsers.ContactId = Messages.ContactId AND AspNetRoles.Name = 'Support'))", lSql);
        }

        [Fact]
        public void LinqListingTranslatesItsFiltersForTheDatabase()
        {
            // Here the SQL comes from Entity Framework's translation of the LINQ query, so only
            // its key fragments are checked.
            string lSql = SqlCapture.Of(() => RequestService.GetFilteredRequestsAndStatistics(mReseller, mResellerContact, -1, -1, -1, 0, -1, -1, -1, -1, -1, -1, -1, -1, null, null, "UnreadMessages", false, out var lRequests, out var lStatistics));
            Assert.Contains("N'Support'", lSql);
            Assert.Contains("[Read]", lSql);
        }

        [Fact]
        public void AddRequestSubmitsASentRequestBeforeSavingIt()
        {
            var lRequest = new Request { Title = "t" };

            // The save is stopped by the capture, yet the state, creator, submitter and submission
            // date must already be set. This shows that "Send" sets them before the request is
            // saved.
            SqlCapture.Of(() => RequestService.AddRequest(lRequest, 7, "Send", null, null, null, null, null));

            Assert.Equal((byte)State.Submitted, lRequest.State);
            Assert.Equal(7, lRequest.CreatedById);
            Assert.Equal(7, lRequest.SubmittedById);
            Assert.NotNull(lRequest.SubmittedDate);
        }

        /// <summary>
        /// Calls the private static GetCompleteSqlRequest(true) by reflection. The tests use it as
        /// the expected base SELECT at the start of each grid query.
        /// </summary>
        private static readonly string RequestService_GetCompleteSqlRequest =
            (string)typeof(RequestService).GetMethod("GetCompleteSqlRequest", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { true });
    }
}
