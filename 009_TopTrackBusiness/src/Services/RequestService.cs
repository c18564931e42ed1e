/*
 * Builds raw SQL text for request lists and runs it through the Entity Framework context,
 * returning grid rows and, on request, statistics. GetCompleteSqlRequest supplies the shared
 * SELECT list, which turns numeric codes into display labels, and can also supply the FROM clause
 * with every lookup join. The two GetFilteredRequestsAndStatistics methods pick one of three query
 * shapes from inFilter, load the rows, and can then add unread, per-state and support-pending
 * counts to a list of byte-keyed tuples. GetFilteredRequestsByLinkIdSqlGrid reuses the same SELECT
 * to find requests linked to an outside target. Each public method opens and disposes its own
 * context.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Security.Principal;
using TopTrack.Business.Models;
using TTState = TopTrack.Business.Models.State;

namespace TopTrack.Business.Services
{
	public static partial class RequestService
	{
		/// <summary>
		/// Returns the column list shared by the grid queries, optionally followed by the FROM
		/// clause. With inWithFrom false the caller must supply its own FROM, and it must define
		/// every alias used here (A1, V1, C1 to C11, L1 to L5, RqMS and the rest), or the text will
		/// not run.
		/// </summary>
		internal static string GetCompleteSqlRequest(bool inWithFrom = true)
		{
			// Column aliases must match the RequestGrid properties, because SqlQuery maps result
			// columns to properties by name. State code 5 has no branch, so it shows as 'UNKNOW'.
			// AttachementCount is the constant 0 for every row. MSSharedResolved is 1 only when
			// the request linked through L5 has state 8, else 0.
			var result = "SELECT distinct Requests.Id as Id, Requests.Title as Title, Requests.Reference as Reference, A1.Name as Application, V1.Name as Version, V2.Name as ResolvedVersion, CASE " +
				"\tWHEN Requests.State = 1 THEN 'Draft' " +
				"\tWHEN Requests.State = 2 THEN 'Submitted' " +
				"\tWHEN Requests.State = 3 THEN 'Submission Info' " +
				"\tWHEN Requests.State = 4 THEN 'Checked' " +
				"\tWHEN Requests.State = 6 THEN 'Closed' " +
				"\tWHEN Requests.State = 7 THEN 'Deleted' " +
				"\tWHEN Requests.State = 8 THEN 'Resolved' " +
				"\tWHEN Requests.State = 9 THEN 'ResolutionInfo' " +
				"\tWHEN Requests.State = 10 THEN 'Accepted' " +
				"\tWHEN Requests.State = 11 THEN 'Planned' " +
				"\tWHEN Requests.State = 12 THEN 'Investigation' " +
				"\tELSE 'UNKNOW' END as State, CASE " +
				"\tWHEN Requests.Severity = 1 THEN 'A - Critical' " +
				"\tWHEN Requests.Severity = 2 THEN 'A - Error' " +
				"\tWHEN Requests.Severity = 3 THEN 'B - High' " +
				"\tWHEN Requests.Severity = 4 THEN 'C - Medium' " +
				"\tWHEN Requests.Severity = 5 THEN 'D - Low' " +
				"\tWHEN Requests.Severity = 6 THEN 'E - Cosmetic' " +
				"\tELSE '' END as Severity, Requests.Priority, Requests.Category, Ar1.Name as Area, P1.Name as Product, C1.Name as SellerContact, Comp1.Name as SellerCompany, Comp1.Color as SellerCompanyColor, C2.Name as CustomerContact, Comp2.Name as CustomerCompany, CASE " +
				"\tWHEN Requests.Type = 1 THEN 'Question' " +
				"\tWHEN Requests.Type = 2 THEN 'Bug' " +
				"\tWHEN Requests.Type = 3 THEN 'Enhancement' " +
				"\tELSE '' END as Type, CASE " +
				"\tWHEN Requests.ResolutionType = 1 THEN 'Fixed' " +
				"\tWHEN Requests.ResolutionType = 2 THEN 'Rejected' " +
				"\tWHEN Requests.ResolutionType = 3 THEN 'Answered' " +
				"\tWHEN Requests.ResolutionType = 4 THEN 'Not a Bug (enhancement needed)' " +
				"\tWHEN Requests.ResolutionType = 5 THEN 'Cannot Reproduce' " +
				"\tWHEN Requests.ResolutionType = 6 THEN 'Implemented' " +
				"\tWHEN Requests.ResolutionType = 7 THEN 'No info given' " +
				"\tWHEN Requests.ResolutionType = 8 THEN 'Workaround given' " +
				"\tWHEN Requests.ResolutionType = 9 THEN 'Not a Bug (conform to specification)' " +
				"\tWHEN Requests.ResolutionType = 10 THEN 'Bug hard to fix (enhancement needed)' " +
				"\tELSE '' END as ResolutionType, CASE " +
				"\tWHEN Requests.CheckedType = 1 THEN 'Question' " +
				"\tWHEN Requests.CheckedType = 2 THEN 'Bug' " +
				"\tWHEN Requests.CheckedType = 3 THEN 'Enhancement' " +
				"\tELSE '' END as CheckedType, CASE " +
				"\tWHEN Requests.CheckedSeverity = 1 THEN 'A - Critical' " +
				"\tWHEN Requests.CheckedSeverity = 2 THEN 'A - Error' " +
				"\tWHEN Requests.CheckedSeverity = 3 THEN 'B - High' " +
				"\tWHEN Requests.CheckedSeverity = 4 THEN 'C - Medium' " +
				"\tWHEN Requests.CheckedSeverity = 5 THEN 'D - Low' " +
				"\tWHEN Requests.CheckedSeverity = 6 THEN 'E - Cosmetic' " +
				"\tELSE '' END as CheckedSeverity, V3.Name as AlsoResolvedInVersion, 0 as AttachementCount, C3.Name as CreatedBy, Requests.CreatedDate, C4.Name as SubmittedBy, Requests.SubmittedDate, C5.Name as CheckedBy, Requests.CheckedDate, C6.Name as ResolvedBy, Requests.ResolvedDate, C7.Name as ClosedBy, Requests.ClosedDate, C8.Name as ModifiedBy, Requests.ModifiedDate, C9.Name as Interlocutor, C10.Name as SupportContact, C11.Name as DeveloperContact, Requests.CheckedPriority, Requests.EstimatedHours, Requests.SupportMinutes, L1.TargetId as WorkItemId, L2.TargetId as HotlineId, L3.TargetId as TestTrackId, L4.TargetId as TimeTrackId, L5.TargetId as MSSharedId, CASE " +
				"\tWHEN RqMS.State = 8 THEN 1 " +
				"\tELSE 0 END as MSSharedResolved,Requests.AskEstimateDate, Requests.Tags, Requests.CheckedSubPriority ";
			// The joins are appended only on request, so a caller can reuse the column list over a
			// FROM clause of its own.
			if (inWithFrom)
			{
				// Every join is LEFT, so a request with a null or dangling foreign key still
				// appears, with NULL in that column. L1 to L4 each pick the link with the lowest
				// Id for one target type (1, 2, 3 and 5), which keeps at most one row per request
				// from each. L5 joins every type-4 link, so a request with two such links gives
				// two rows, and DISTINCT merges them only when all columns match. RqMS casts the
				// request Id to nvarchar so it can be compared with the text TargetId.
				result += " FROM Requests " +
					"LEFT JOIN Applications A1 on A1.Id = Requests.ApplicationId " +
					"LEFT JOIN Versions V1 on V1.Id = Requests.VersionId " +
					"LEFT JOIN Versions V2 on V2.Id = Requests.ResolvedVersionId " +
					"LEFT JOIN Areas Ar1 on Ar1.Id = Requests.AreaId " +
					"LEFT JOIN Products P1 on P1.Id = A1.ProductId " +
					"LEFT JOIN Contacts C1 ON C1.Id = Requests.SellerContactId " +
					"LEFT JOIN Companies Comp1 ON Comp1.Id = Requests.SellerCompanyId " +
					"LEFT JOIN Contacts C2 ON C2.Id = Requests.CustomerContactId " +
					"LEFT JOIN Companies Comp2 ON Comp2.Id = Requests.CustomerCompanyId " +
					"LEFT JOIN Versions V3 on V3.Id = Requests.AlsoResolvedInVersionId " +
					"LEFT JOIN Contacts C3 ON C3.Id = Requests.CreatedById " +
					"LEFT JOIN Contacts C4 ON C4.Id = Requests.SubmittedById " +
					"LEFT JOIN Contacts C5 ON C5.Id = Requests.CheckedById " +
					"LEFT JOIN Contacts C6 ON C6.Id = Requests.ResolvedById " +
					"LEFT JOIN Contacts C7 ON C7.Id = Requests.ClosedById " +
					"LEFT JOIN Contacts C8 ON C8.Id = Requests.ModifiedById " +
					"LEFT JOIN Contacts C9 ON C9.Id = Requests.InterlocutorId " +
					"LEFT JOIN Contacts C10 ON C10.Id = Requests.SupportContactId " +
					"LEFT JOIN Contacts C11 ON C11.Id = Requests.DeveloperContactId " +
					"LEFT JOIN Links L1 on L1.Id = (SELECT MIN(Links.Id) FROM Links WHERE Links.RequestId = Requests.Id AND Links.TargetType = 1)" +
					"LEFT JOIN Links L2 on L2.Id = (SELECT MIN(Links.Id) FROM Links WHERE Links.RequestId = Requests.Id AND Links.TargetType = 2)" +
					"LEFT JOIN Links L3 on L3.Id = (SELECT MIN(Links.Id) FROM Links WHERE Links.RequestId = Requests.Id AND Links.TargetType = 3)" +
					"LEFT JOIN Links L4 on L4.Id = (SELECT MIN(Links.Id) FROM Links WHERE Links.RequestId = Requests.Id AND Links.TargetType = 5)" +
					"LEFT JOIN Links L5 on L5.RequestId = Requests.Id and L5.TargetType = 4 " +
					"LEFT JOIN Requests RqMS on CAST(RqMS.Id AS nvarchar) = L5.TargetId";
			}
			// The text is plain SQL with no parameters, so the caller can append WHERE clauses or
			// wrap it in a subquery.
			return result;
		}

		/// <summary>
		/// Retrieves all data related to Requests for the RequestsGrid
		/// </summary>
		public static void GetFilteredRequestsAndStatisticsSqlGrid(
			IPrincipal inUser, Contact inUserContact, int inSupportDomainId, int inManagerDomainId, int inSellerCompanyId, int inSellerContactId, int inCustomerCompanyId, int inCustomerContactId,
			int inInterlocutorId, int inTypeId, int inProductId, int inApplicationId, List<int> inApplicationIds, int inAreaId, List<int> inStateIds, int inResolvedIn, int? inMaxPriority, string inContainsText,
			string inFilter, bool inGetStatistics,
			out List<RequestGrid> outFilteredRequests, out List<Tuple<byte, int>> outStatistics)
		{
			// Both out lists start empty, so when inGetStatistics is false the statistics come
			// back as an empty list rather than null.
			outFilteredRequests = new List<RequestGrid>();
			outStatistics = new List<Tuple<byte, int>>();
			// The context is disposed when the block ends, so each query is made into a list with
			// ToList inside it. SqlQuery runs lazily and cannot be enumerated after the context is
			// gone.
			using (var vMyTopTrack = new TopTrackEntities())
			{
				#region Request grid

				// Three shapes: the unread query alone, a UNION for SupportPending, or the full
				// SELECT narrowed by AddRequestFilter for any other filter value, including null.
				string vRequest;
				if (inFilter == "UnreadMessages") // Unread requests
				{
					// The two false flags give the row form of the unread query, the one used for
					// the grid rows. The statistics section passes true as the first flag for the
					// count form.
					vRequest = CreateUnreadRequest(inUser, inUserContact, inSupportDomainId, inManagerDomainId, false, false);
				}
				else if (inFilter == "SupportPending") // Special SQL for those 2 filters because they have OR fields
				{
					// The second flag is true here and in the support total, the two places where
					// the unread query is unioned with the pending query.
					string vRequest1 = CreateUnreadRequest(inUser, inUserContact, inSupportDomainId, inManagerDomainId, false, true);
					// The pending half starts from the full SELECT with its joins, so that both
					// UNION halves give the same columns.
					string vRequest2 = GetCompleteSqlRequest() + @" WHERE ";
					List<string> vPlainSqlRequest2 = new List<string>();
					// The conditions are collected into a list instead of a single string, so they
					// can be joined with AND and then extended with the state clause.
					AddRequestFilterComboboxes(inUser, inUserContact, inSupportDomainId, inManagerDomainId, inSellerCompanyId, inSellerContactId, inCustomerCompanyId, inCustomerContactId, inInterlocutorId, inTypeId,
						inProductId, inApplicationId, inApplicationIds, inAreaId, inStateIds, inResolvedIn, inMaxPriority, inContainsText, ref vPlainSqlRequest2);
					// i holds the condition count and j the index. For conditions a and b the text
					// becomes " WHERE  a AND b", with no AND after the last one.
					for (int i = vPlainSqlRequest2.Count, j = 0; j < i; j++)
					{
						vRequest2 += @" " + vPlainSqlRequest2[j];
						if (j != i - 1)
						{
							vRequest2 += " AND";
						}
					}
					// When there are no conditions the text goes straight from WHERE to the state
					// clause, so the connecting AND is added only when something precedes it.
					if (vPlainSqlRequest2.Count != 0)
					{						
						vRequest2 += " AND ";
					}
					// Pending means state Submitted or ResolutionInfo. The enum values are cast to
					// byte and written into the SQL as numbers.
					vRequest2 += "(Requests.State = " + (byte)TTState.Submitted + " OR Requests.State = " + (byte)TTState.ResolutionInfo + ")";
					// UNION removes duplicate rows, so a request that is both unread and pending
					// appears once. The outer SELECT with alias Requests turns the union into a
					// single result set.
					vRequest = "SELECT * FROM ((" + vRequest1 + ") UNION (" + vRequest2 +")) Requests";
				}
				else
				{
					// Any other filter, including null, starts from the full SELECT and hands it
					// to AddRequestFilter, which returns the final text.
					vRequest = GetCompleteSqlRequest();
					vRequest = AddRequestFilter(inUser, vRequest, inUserContact, inSupportDomainId, inManagerDomainId, inSellerCompanyId, inSellerContactId, inCustomerCompanyId, inCustomerContactId,
						inInterlocutorId, inTypeId, inProductId, inApplicationId, inApplicationIds, inAreaId, inStateIds, inResolvedIn, inMaxPriority, inContainsText, inFilter, true);
				}
				// Get filtered requests
				var vFilteredRequestsTemp = vMyTopTrack.Database.SqlQuery<RequestGrid>(vRequest);
				// The query runs here, and its columns are mapped by name onto RequestGrid.
				outFilteredRequests = vFilteredRequestsTemp.ToList();

				#endregion Request grid

				#region Statistics
				
				// The statistics are ignored by inFilter and use only the combobox conditions. The
				// grid shows the filtered rows while the counters reflect the combobox selection.
				if (inGetStatistics)
				{
					// Get unread request count
					string vUnreadRequest = CreateUnreadRequest(inUser, inUserContact, inSupportDomainId, inManagerDomainId, true, false);
					// First throws if the query gives no row. A COUNT query always gives exactly
					// one.
					int vUnreadMessagesCount = vMyTopTrack.Database.SqlQuery<int>(vUnreadRequest).First();
					// Key 0 holds the unread count. The state counts that follow use their state
					// byte as key, and key 255 holds the support-pending total, so a reader of
					// outStatistics tells entries apart by key alone.
					outStatistics.Add(Tuple.Create((byte)0, vUnreadMessagesCount));

					// Get state count
					string vStateRequest = "SELECT State as State, Count(Id) as Count FROM Requests";
					// This list is filled separately from the grid query's list, because the count
					// query has no joins and uses the bare Requests table.
					List<string> vStateRequestWhereElement = new List<string>();
					AddRequestFilterComboboxes(inUser, inUserContact, inSupportDomainId, inManagerDomainId, inSellerCompanyId, inSellerContactId, inCustomerCompanyId, inCustomerContactId, inInterlocutorId, inTypeId,
						inProductId, inApplicationId, inApplicationIds, inAreaId, inStateIds, inResolvedIn, inMaxPriority, inContainsText, ref vStateRequestWhereElement);
					int vStateRequestWhereElementCount = vStateRequestWhereElement.Count;
					// WHERE is written only when at least one condition exists, otherwise the
					// query counts every request per state.
					if (vStateRequestWhereElementCount > 0)
					{
						vStateRequest += @" WHERE";
						for (int i = 0; i < vStateRequestWhereElementCount; i++)
						{
							vStateRequest += @" " + vStateRequestWhereElement[i];
							if (i != vStateRequestWhereElementCount - 1)
							{
								vStateRequest += " AND";
							}
						}
					}
					// Only states that have at least one matching request give a row, so states
					// with no requests have no entry in the statistics.
					vStateRequest += " GROUP BY State";
					// TupleCount columns are mapped by the aliases State and Count. State is read
					// as a byte, which is also the tuple key type.
					var vStateCountsTemp = vMyTopTrack.Database.SqlQuery<TupleCount>(vStateRequest);
					foreach (var vTemp in vStateCountsTemp.ToList())
					{
						// A state row is added for each group. For example, groups (2, 14) and (9,
						// 3) become the tuples (2, 14) and (9, 3).
						outStatistics.Add(Tuple.Create(vTemp.State, vTemp.Count));
					}

					// Get Support & Pending total
					if (inUser.IsInRole("Support"))
					{
						// Both flags are true here, the count-side variant for the union. Its
						// columns must match the single Id column that vRequest2 selects, or the
						// UNION fails.
						string vRequest1 = CreateUnreadRequest(inUser, inUserContact, inSupportDomainId, inManagerDomainId, true, true);
						// Only the Id is selected, so the UNION removes duplicate requests and
						// COUNT(*) counts distinct requests across both halves.
						string vRequest2 = "SELECT distinct Requests.Id FROM Requests WHERE ";
						// A new list is needed because the previous one already holds the
						// state-count conditions, and adding to it again would repeat them.
						vStateRequestWhereElement = new List<string>();
						AddRequestFilterComboboxes(inUser, inUserContact, inSupportDomainId, inManagerDomainId, inSellerCompanyId, inSellerContactId, inCustomerCompanyId, inCustomerContactId, inInterlocutorId, inTypeId,
							inProductId, inApplicationId, inApplicationIds, inAreaId, inStateIds, inResolvedIn, inMaxPriority, inContainsText, ref vStateRequestWhereElement);
						vStateRequestWhereElementCount = vStateRequestWhereElement.Count;
						for (int i = 0; i < vStateRequestWhereElementCount; i++)
						{
							vRequest2 += @" " + vStateRequestWhereElement[i];
							if (i != vStateRequestWhereElementCount - 1)
							{
								vRequest2 += " AND";
							}
						}
						// As in the grid query, AND joins the conditions to the state clause only
						// when there are conditions. Otherwise WHERE is followed directly by the
						// state test.
						if (vStateRequestWhereElement.Count != 0)
						{
							vRequest2 += " AND ";
						}
						// State is written without a table prefix because this query reads only
						// from Requests.
						vRequest2 += @"(State = " + (byte)TTState.Submitted + " OR State = " + (byte) TTState.ResolutionInfo + ")";
						vRequest = "SELECT COUNT(*) FROM (";
						// The derived table needs an alias, here req, for the outer COUNT(*) to
						// select from it.
						vRequest += vRequest1 + " UNION " + vRequest2 + ") req";
						int vTempCount = vMyTopTrack.Database.SqlQuery<int>(vRequest).First();
						// The 255 key marks the support-pending total, apart from the real state
						// keys.
						outStatistics.Add(Tuple.Create((byte)255, vTempCount));
					}
				}

				#endregion Statistics
			}
		}

		/// <summary>
		/// Retrieves all data related to Requests for the RequestsGrid from a linked target
		/// </summary>
		public static List<RequestGrid> GetFilteredRequestsByLinkIdSqlGrid(string inLinkTargetId, byte inLinkType)
		{
			// Each call opens its own context, which is disposed once the list is built.
			using (var vMyTopTrack = new TopTrackEntities())
			{
				// The extra LEFT JOIN on Li is added after the standard joins. Because the WHERE
				// tests Li columns, requests without a matching link are dropped, so it acts as an
				// inner join.
				string vRequest = GetCompleteSqlRequest();
				vRequest += @" LEFT JOIN Links Li ON Li.RequestId = Requests.Id";
				// inLinkType is a byte, so its value goes into the text as a number.
				vRequest += @" WHERE Li.TargetType = " + inLinkType;
				// {0} is a placeholder that Entity Framework's SqlQuery turns into a parameter
				// bound to the next argument.
				vRequest += @" AND Li.TargetId = {0}";
				// A null target id is replaced with an empty string, so the query matches links
				// whose TargetId is empty instead of getting a null parameter.
				return vMyTopTrack.Database.SqlQuery<RequestGrid>(vRequest, inLinkTargetId ?? string.Empty).ToList();
			}
		}


		/// <summary>
		/// Retrieves all data related to Requests
		/// </summary>
		public static void GetFilteredRequestsAndStatisticsSql(
			IPrincipal inUser, Contact inUserContact, int inSupportDomainId, int inManagerDomainId, int inSellerCompanyId, int inSellerContactId, int inCustomerCompanyId, int inCustomerContactId,
			int inInterlocutorId, int inTypeId, int inProductId, int inApplicationId, List<int> inApplicationIds, int inAreaId, List<int> inStateIds, int inResolvedIn, int? inMaxPriority, string inContainsText,
			string inFilter, bool inGetStatistics,
			out List<RequestLight> outFilteredRequests, out List<Tuple<byte, int>> outStatistics)
		{
			// Works the same way as the grid method but returns RequestLight rows, built on
			// RequestOverLight.GetFullSqlRequest instead of GetCompleteSqlRequest. Its column
			// names must match RequestLight for the mapping to work.
			outFilteredRequests = new List<RequestLight>();
			outStatistics = new List<Tuple<byte, int>>();
			using (var vMyTopTrack = new TopTrackEntities())
			{
				#region Request grid

				string vRequest;
				if (inFilter == "UnreadMessages") // Unread requests
				{
					vRequest = CreateUnreadRequest(inUser, inUserContact, inSupportDomainId, inManagerDomainId, false, false);
				}
				else if (inFilter == "SupportPending") // Special SQL for those 2 filters because they have OR fields
				{
					string vRequest1 = CreateUnreadRequest(inUser, inUserContact, inSupportDomainId, inManagerDomainId, false, true);
					// The pending half uses the same base SELECT as the other branches, so the
					// UNION halves line up with the light column set.
					string vRequest2 = RequestOverLight.GetFullSqlRequest() + @" WHERE ";
					List<string> vPlainSqlRequest2 = new List<string>();
					AddRequestFilterComboboxes(inUser, inUserContact, inSupportDomainId, inManagerDomainId, inSellerCompanyId, inSellerContactId, inCustomerCompanyId, inCustomerContactId, inInterlocutorId, inTypeId,
						inProductId, inApplicationId, inApplicationIds, inAreaId, inStateIds, inResolvedIn, inMaxPriority, inContainsText, ref vPlainSqlRequest2);
					for (int i = vPlainSqlRequest2.Count, j = 0; j < i; j++)
					{
						vRequest2 += @" " + vPlainSqlRequest2[j];
						if (j != i - 1)
						{
							vRequest2 += " AND";
						}
					}
					if (vPlainSqlRequest2.Count != 0)
					{						
						vRequest2 += " AND ";
					}
					vRequest2 += "(Requests.State = " + (byte)TTState.Submitted + " OR Requests.State = " + (byte)TTState.ResolutionInfo + ")";
					// The union is wrapped and aliased Requests, as in the grid version.
					vRequest = "SELECT * FROM ((" + vRequest1 + ") UNION (" + vRequest2 +")) Requests";
				}
				else
				{
					// The light SELECT is narrowed by AddRequestFilter, the same way as the grid
					// method's fallback branch.
					vRequest = RequestOverLight.GetFullSqlRequest();
					vRequest = AddRequestFilter(inUser, vRequest, inUserContact, inSupportDomainId, inManagerDomainId, inSellerCompanyId, inSellerContactId, inCustomerCompanyId, inCustomerContactId,
						inInterlocutorId, inTypeId, inProductId, inApplicationId, inApplicationIds, inAreaId, inStateIds, inResolvedIn, inMaxPriority, inContainsText, inFilter, true);
				}
				// Get filtered requests
				var vFilteredRequestsTemp = vMyTopTrack.Database.SqlQuery<RequestLight>(vRequest);
				// The rows are loaded inside the using block, before the context is disposed.
				outFilteredRequests = vFilteredRequestsTemp.ToList();

				#endregion Request grid

				#region Statistics
				
				// The statistics here come from the same count queries and key layout as in the
				// grid method: 0 for unread, state bytes for each state, 255 for the pending
				// total.
				if (inGetStatistics)
				{
					// Get unread request count
					string vUnreadRequest = CreateUnreadRequest(inUser, inUserContact, inSupportDomainId, inManagerDomainId, true, false);
					int vUnreadMessagesCount = vMyTopTrack.Database.SqlQuery<int>(vUnreadRequest).First();
					outStatistics.Add(Tuple.Create((byte)0, vUnreadMessagesCount));

					// Get state count
					string vStateRequest = "SELECT State as State, Count(Id) as Count FROM Requests";
					List<string> vStateRequestWhereElement = new List<string>();
					AddRequestFilterComboboxes(inUser, inUserContact, inSupportDomainId, inManagerDomainId, inSellerCompanyId, inSellerContactId, inCustomerCompanyId, inCustomerContactId, inInterlocutorId, inTypeId,
						inProductId, inApplicationId, inApplicationIds, inAreaId, inStateIds, inResolvedIn, inMaxPriority, inContainsText, ref vStateRequestWhereElement);
					int vStateRequestWhereElementCount = vStateRequestWhereElement.Count;
					if (vStateRequestWhereElementCount > 0)
					{
						vStateRequest += @" WHERE";
						for (int i = 0; i < vStateRequestWhereElementCount; i++)
						{
							vStateRequest += @" " + vStateRequestWhereElement[i];
							if (i != vStateRequestWhereElementCount - 1)
							{
								vStateRequest += " AND";
							}
						}
					}
					vStateRequest += " GROUP BY State";
					var vStateCountsTemp = vMyTopTrack.Database.SqlQuery<TupleCount>(vStateRequest);
					foreach (var vTemp in vStateCountsTemp.ToList())
					{
						outStatistics.Add(Tuple.Create(vTemp.State, vTemp.Count));
					}

					// Get Support & Pending total
					if (inUser.IsInRole("Support"))
					{
						string vRequest1 = CreateUnreadRequest(inUser, inUserContact, inSupportDomainId, inManagerDomainId, true, true);
						string vRequest2 = "SELECT distinct Requests.Id FROM Requests WHERE ";
						vStateRequestWhereElement = new List<string>();
						AddRequestFilterComboboxes(inUser, inUserContact, inSupportDomainId, inManagerDomainId, inSellerCompanyId, inSellerContactId, inCustomerCompanyId, inCustomerContactId, inInterlocutorId, inTypeId,
							inProductId, inApplicationId, inApplicationIds, inAreaId, inStateIds, inResolvedIn, inMaxPriority, inContainsText, ref vStateRequestWhereElement);
						vStateRequestWhereElementCount = vStateRequestWhereElement.Count;
						for (int i = 0; i < vStateRequestWhereElementCount; i++)
						{
							vRequest2 += @" " + vStateRequestWhereElement[i];
							if (i != vStateRequestWhereElementCount - 1)
							{
								vRequest2 += " AND";
							}
						}
						if (vStateRequestWhereElement.Count != 0)
						{
							vRequest2 += " AND ";
						}
						vRequest2 += @"(State = " + (byte)TTState.Submitted + " OR State = " + (byte) TTState.ResolutionInfo + ")";
						vRequest = "SELECT COUNT(*) FROM (";
						// The union is wrapped in a derived table named req so that COUNT(*)
						// counts its distinct Ids.
						vRequest += vRequest1 + " UNION " + vRequest2 + ") req";
						int vTempCount = vMyTopTrack.Database.SqlQuery<int>(vRequest).First();
						outStatistics.Add(Tuple.Create((byte)255, vTempCount));
					}
				}

				#endregion Statistics
			}
		}
	}
}
