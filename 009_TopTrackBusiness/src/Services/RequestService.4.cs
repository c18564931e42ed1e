/*
 * Builds the request list for one filter choice and, if asked, per-state counts, all from one
 * database context. The combobox filters give a base query, and the unread set and the "waiting"
 * set are built only when needed. Once built, each set is reused by both the statistics step and
 * the filter step. Statistics are pairs of a state byte and a count: key 0 for unread, one entry
 * per state present, and key 255 for the waiting set, which only Support users get. UnreadMessages
 * and SupportPending return early with their own ordering; other filters narrow the base query by
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

using TopTrack.Business.Models;

namespace TopTrack.Business.Services
{
    public static partial class RequestService
    {
        /// <summary>
        /// Both out lists are assigned before any branch, so callers get empty lists rather than
        /// unassigned values if no request matches.
        /// </summary>
        public static void GetFilteredRequestsAndStatistics(
            IPrincipal inUser,
            Contact inUserContact,
            int inSupportDomainId,
            int inManagerDomainId,
            int inSellerCompanyId,
            int inSellerContactId,
            int inCustomerCompanyId,
            int inCustomerContactId,
            int inInterlocutorId,
            int inTypeId,
            int inProductId,
            int inApplicationId,
            int inAreaId,
            int inResolvedIn,
            int? inMaxPriority,
            string inContainsText,
            string inFilter,
            bool inGetStatistics,
            out List<RequestLight> outFilteredRequests,
            out List<Tuple<byte, int>> outStatistics)
        {
            // The context is disposed when this block ends, so every query is materialized with
            // ToList or Count inside it.
            using (TopTrackEntities dbContext = new TopTrackEntities())
            {
                outFilteredRequests = new List<RequestLight>();
                outStatistics = new List<Tuple<byte, int>>();

                // A null here means "not built yet"; later branches test for null so each query is
                // built at most once.
                IQueryable<RequestLight> queryableFilteredRequests = null;
                IQueryable<RequestLight> queryableUnreadRequests = null;
                IEnumerable<RequestLight> enumerableWaitingRequests = null;

                if (inGetStatistics == true)
                {
                    // Get filtered requests
                    queryableFilteredRequests = GetFilteredRequestsByComboboxes(dbContext, inUser, inUserContact,
                                                                                inSupportDomainId,
                                                                                inManagerDomainId, inSellerCompanyId,
                                                                                inSellerContactId, inCustomerCompanyId,
                                                                                inCustomerContactId, inInterlocutorId,
                                                                                inTypeId, inProductId, inApplicationId,
                                                                                inAreaId, inResolvedIn, inMaxPriority,
                                                                                inContainsText);

                    // Get unread requests
                    queryableUnreadRequests = GetUnreadRequests(dbContext, inUser, inUserContact, inSupportDomainId,
                                                                inManagerDomainId);

                    // Group and count all requests by state
                    var groups = queryableFilteredRequests
                            .GroupBy(r => r.State)
                            .Select(group => new { Group = group.Key, Count = group.Count() })
                            .ToList();

                    // The unread count goes first under key 0, ahead of the state groups.
                    outStatistics.Add(Tuple.Create((byte)0, queryableUnreadRequests.Count()));

                    // Only states that occur in the filtered set get an entry; a state with no
                    // matching request is absent rather than given a count of zero.
                    foreach (var g in groups)
                    {
                        outStatistics.Add(Tuple.Create(g.Group, g.Count));
                    }

                    // If Support Team, request readiness statistics
                    if (inUser.IsInRole("Support") == true)
                    {
                        // AsEnumerable moves the work into memory so the Union can use
                        // RequestLightEqualityComparer. A request that is both waiting and unread
                        // is then counted once. For example, 3 Submitted and 2 unread with 1
                        // shared gives 3 + 2 − 1 = 4.
                        enumerableWaitingRequests =
                            queryableFilteredRequests.Where(r => r.State == (byte)State.Submitted ||
                                                                 r.State == (byte)State.ResolutionInfo)
                                                     .AsEnumerable()
                                                     .Union(queryableUnreadRequests, new RequestLightEqualityComparer());

                        // Key 255 marks the waiting count, and it is always the last entry when
                        // present.
                        outStatistics.Add(Tuple.Create((byte)255, enumerableWaitingRequests.Count()));
                    }
                }

                // This filter ignores the combobox criteria and lists every unread request, newest
                // Id first.
                if (inFilter == "UnreadMessages")
                {
                    if (queryableUnreadRequests == null)
                    {
                        queryableUnreadRequests = GetUnreadRequests(dbContext, inUser, inUserContact, inSupportDomainId,
                                                                    inManagerDomainId);
                    }

                    outFilteredRequests = queryableUnreadRequests.OrderByDescending(r => r.Id).ToList();
                    return;
                }

                // This point is reached without a base query only when statistics were not
                // requested.
                if (queryableFilteredRequests == null)
                {
                    queryableFilteredRequests = GetFilteredRequestsByComboboxes(dbContext, inUser, inUserContact,
                                                                                inSupportDomainId,
                                                                                inManagerDomainId, inSellerCompanyId,
                                                                                inSellerContactId, inCustomerCompanyId,
                                                                                inCustomerContactId, inInterlocutorId,
                                                                                inTypeId, inProductId, inApplicationId,
                                                                                inAreaId, inResolvedIn, inMaxPriority,
                                                                                inContainsText);
                }

                // Filter
                if (inFilter == "Open")
                {
                    // Open excludes Draft as well as the finished states.
                    queryableFilteredRequests = queryableFilteredRequests.Where(r => r.State != (byte)State.Closed &&
                                                                                     r.State != (byte)State.Resolved &&
                                                                                     r.State != (byte)State.Deleted &&
                                                                                     r.State != (byte)State.Draft);
                }
                else if (inFilter == "SupportPending")
                {
                    // When statistics ran, the unread query from that step is reused here.
                    if (queryableUnreadRequests == null)
                    {
                        queryableUnreadRequests = GetUnreadRequests(dbContext, inUser, inUserContact, inSupportDomainId,
                                                                    inManagerDomainId);
                    }

                    // Unlike in the statistics step, the waiting set is built here without
                    // checking the Support role.
                    if (enumerableWaitingRequests == null)
                    {
                        enumerableWaitingRequests =
                            queryableFilteredRequests.Where(r => r.State == (byte)State.Submitted ||
                                                                 r.State == (byte)State.ResolutionInfo)
                                                     .AsEnumerable()
                                                     .Union(queryableUnreadRequests, new RequestLightEqualityComparer());
                    }

                    // The waiting list is sorted by ModifiedDate ascending, so the requests
                    // unchanged for longest come first.
                    outFilteredRequests = enumerableWaitingRequests.OrderBy(r => r.ModifiedDate).ToList();
                    return;
                }
                else if (inFilter != "All" && (string.IsNullOrEmpty(inFilter) == false))
                {
                    // Enum.Parse is case-sensitive and throws ArgumentException for a name that is
                    // not a State member. It also accepts a numeric string, and the result is
                    // narrowed to byte to match RequestLight.State.
                    byte stateId = (byte)System.Enum.Parse(typeof(State), inFilter);

                    queryableFilteredRequests = queryableFilteredRequests.Where(r => r.State == stateId);
                }

                // A null, empty or "All" filter reaches here with no state condition, so every
                // request the comboboxes allow is returned, newest Id first.
                outFilteredRequests = queryableFilteredRequests.OrderByDescending(r => r.Id).ToList();
            }
        }
    }
}
