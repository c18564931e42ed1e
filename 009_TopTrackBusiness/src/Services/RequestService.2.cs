namespace TopTrack.Business.Services
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Security.Principal;
    using System.Web.UI.WebControls;

    using TopTrack.Business.Helpers;
    using TopTrack.Business.Models;

    /// <summary>
    /// This class mainly contains the methods relative to the 'Request' model features: <br/>
    /// - Request creation <br/>
    /// - Retrieval of requests by applying filters <br/>
    /// - etc... <br/>
    /// </summary>
    public static partial class RequestService
    {
        #region Public methods

        /// <summary>
        /// Relative to the 'Requests list page'. Fetch the requests corresponding to the applied filters.
        /// </summary>
        /// <param name="inUser"> A pointer to the serveur-side user</param>
        /// <param name="inUserContact"> The user's profile if the user is a contact. Null otherwise.</param>
        /// <param name="inSupportDomainId"> Filter on a  support domain</param>
        /// <param name="inManagerDomainId"> Filter on a customer domain</param>
        /// <param name="inSellerCompanyId"> Seller company (edition) combobox</param>
        /// <param name="inSellerContactId">	Seller contact combobox</param>
        /// <param name="inCustomerCompanyId">Customer company combobox</param>
        /// <param name="inCustomerContactId"> Customer contact combobox</param>
        /// <param name="inInterlocutorId"> Interlocutor combobox</param>
        /// <param name="inTypeId"> Type id</param>
        /// <param name="inProductId"> Product id</param>
        /// <param name="inApplicationId"> Application id</param>
        /// <param name="inApplicationIds">  'application' / 'select by name' mode selected ids</param>
        /// <param name="inAreaId">Area id</param>
        /// <param name="inStateIds">State ids list liste (separated by commas)</param>
        /// <param name="inResolvedIn">'ResolvedIn' combobox value</param>
        /// <param name="inMaxPriority">'MaxPriority' combobox value</param>
        /// <param name="inContainsText">Search textbox text</param>
        /// <param name="inFilter">Preselected filter button</param>
        /// <param name="outFilteredRequests">SqlDataSource containing all the given request properties for the items 
        /// satisfying the given conditions.<br/>
        /// The SqlDataSource informations are used to fill the result <c>'Requests'</c> GridView.
        /// </param>
        /// <param name="inGetStatistics"> States if the states filter conditions left out of the filters must be computed.<br/>
        /// If true, they are inserted into the corresponding textboxes.
        /// </param>
        /// <param name="outStatistics">States filters left out information : State / RequestsCount</param>
        public static void GetFilteredRequestsAndStatisticsDataSource(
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
            List<int> inApplicationIds,
            int inAreaId,
			List<int> inStateIds,
            int inResolvedIn,
            int? inMaxPriority,
            string inContainsText,
            string inFilter,
            bool inGetStatistics,
            out SqlDataSource outFilteredRequests,
            out List<Tuple<byte, int>> outStatistics)
        {
            outStatistics = new List<Tuple<byte, int>>();

            using (var myTopTrackEntities = new TopTrackEntities())
            {
                // Build request sql string
                string unreadMessagesSqlSelectQuery;

                if (inFilter == "UnreadMessages")
                {
                    unreadMessagesSqlSelectQuery = RequestService.CreateUnreadRequest(
                        inUser, inUserContact, inSupportDomainId, inManagerDomainId, false, false);
                }
                else if (inFilter == "SupportPending")
                {
                    // 1. Spécifiées d'état > 2
                    string pendingRequestQuery = RequestService.CreateUnreadRequest(
                        inUser, inUserContact, inSupportDomainId, inManagerDomainId, false, true);

                    // 2. Nouvelles (0)
                    string newRequestsQuery = RequestService.RequestOverLight.GetFullSqlRequest(true) + " WHERE ";

                    List<string> filterComboboxesSqlConditions = new List<string>();
                    AddRequestFilterComboboxes(
                        inUser,
                        inUserContact,
                        inSupportDomainId,
                        inManagerDomainId,
                        inSellerCompanyId,
                        inSellerContactId,
                        inCustomerCompanyId,
                        inCustomerContactId,
                        inInterlocutorId,
                        inTypeId,
                        inProductId,
                        inApplicationId,
                        inApplicationIds,
                        inAreaId,
                        inStateIds,
                        inResolvedIn,
                        inMaxPriority,
                        inContainsText,
                        ref filterComboboxesSqlConditions);
                    int filterComboboxesSqlConditionsCount = filterComboboxesSqlConditions.Count;
                    for (int i = 0; i < filterComboboxesSqlConditionsCount; i++)
                    {
                        newRequestsQuery = newRequestsQuery + " " + filterComboboxesSqlConditions[i];
                        if (i != filterComboboxesSqlConditionsCount - 1)
                        {
                            newRequestsQuery += " AND";
                        }
                    }

                    if (filterComboboxesSqlConditions.Count != 0)
                    {
                        newRequestsQuery += " AND ";
                    }

                    newRequestsQuery += "(Requests.State = " + (int)RequestService.RequestStates.Opened
                                        + " OR Requests.State = " + (int)RequestService.RequestStates.Delivered + ")";

                    // On combine les 2, chacun apportant des conditions de filtrage différentes on peut virer les doublons
                    unreadMessagesSqlSelectQuery = "SELECT * FROM (("
                        + pendingRequestQuery + ") UNION ("
                        + newRequestsQuery + ")) Requests";
                }
                else
                {
                    unreadMessagesSqlSelectQuery = RequestService.RequestOverLight.GetFullSqlRequest(true);
                    unreadMessagesSqlSelectQuery = AddRequestFilter(
                        inUser,
                        unreadMessagesSqlSelectQuery,
                        inUserContact,
                        inSupportDomainId,
                        inManagerDomainId,
                        inSellerCompanyId,
                        inSellerContactId,
                        inCustomerCompanyId,
                        inCustomerContactId,
                        inInterlocutorId,
                        inTypeId,
                        inProductId,
                        inApplicationId,
                        inApplicationIds,
                        inAreaId,
                        inStateIds,
                        inResolvedIn,
                        inMaxPriority,
                        inContainsText,
                        inFilter,
                        true);
                }

                // Give it to the SqlDataSource
                outFilteredRequests = new SqlDataSource();
                outFilteredRequests.ConnectionString = "<%$ ConnectionStrings: TopTrackEntities %>";
                outFilteredRequests.SelectCommand = unreadMessagesSqlSelectQuery;

                if (inGetStatistics)
                {
                    // Total unread messages (for the filter button label)
                    String allUnreadMessagesQuery = CreateUnreadRequest(
                            inUser, inUserContact, inSupportDomainId, inManagerDomainId, true, false);
                    var allUnreadMessagesCount = myTopTrackEntities.Database.SqlQuery<int>(allUnreadMessagesQuery).First();
                    outStatistics.Add(System.Tuple.Create((byte)RequestService.RequestStates.Untreated, allUnreadMessagesCount));

                    // Statistics
                    string filterStatisticsQuery = "SELECT State as State, Count(Id) as Count FROM Requests";

                    List<string> filterComboboxesSqlConditions = new List<string>();
                    AddRequestFilterComboboxes(
                        inUser,
                        inUserContact,
                        inSupportDomainId,
                        inManagerDomainId,
                        inSellerCompanyId,
                        inSellerContactId,
                        inCustomerCompanyId,
                        inCustomerContactId,
                        inInterlocutorId,
                        inTypeId,
                        inProductId,
                        inApplicationId,
                        inApplicationIds,
                        inAreaId,
                        inStateIds,
                        inResolvedIn,
                        inMaxPriority,
                        inContainsText,
                        ref filterComboboxesSqlConditions);
                    int filterComboboxesSqlConditionsCount = filterComboboxesSqlConditions.Count;
                    if (filterComboboxesSqlConditionsCount > 0)
                    {
                        filterStatisticsQuery += " WHERE";
                        for (int i = 0; i < filterComboboxesSqlConditionsCount; i++)
                        {
                            filterStatisticsQuery = filterStatisticsQuery + " " + filterComboboxesSqlConditions[i];
                            if (i != filterComboboxesSqlConditionsCount - 1)
                            {
                                filterStatisticsQuery += " AND";
                            }
                        }
                    }

                    filterStatisticsQuery += " GROUP BY State";
                    var filterStatisticsGroups = myTopTrackEntities.Database.SqlQuery<TupleCount>(filterStatisticsQuery).ToList();

                    foreach (TupleCount requestStateAndItemsCount in filterStatisticsGroups)
                    {
                        outStatistics.Add(System.Tuple.Create(requestStateAndItemsCount.State, requestStateAndItemsCount.Count));
                    }

                    // Total de toutes les demandes à traiter = Delivered + Opened + Unread
                    if (inUser.IsInRole("Support"))
                    {
                        // Unread requests subquery
                        string unreadRequestQuery = RequestService.CreateUnreadRequest(
                                inUser, inUserContact, inSupportDomainId, inManagerDomainId, true, true);

                        // Requests in "opened" state and "delivered" state
                        String newAndPendingRequestsSqlSelectQuery =
                        "SELECT distinct Requests.Id FROM Requests WHERE ";
                        filterComboboxesSqlConditions = new List<string>();
                        AddRequestFilterComboboxes(
                            inUser,
                            inUserContact,
                            inSupportDomainId,
                            inManagerDomainId,
                            inSellerCompanyId,
                            inSellerContactId,
                            inCustomerCompanyId,
                            inCustomerContactId,
                            inInterlocutorId,
                            inTypeId,
                            inProductId,
                            inApplicationId,
                            inApplicationIds,
                            inAreaId,
                            inStateIds,
                            inResolvedIn,
                            inMaxPriority,
                            inContainsText,
                            ref filterComboboxesSqlConditions);
                        filterComboboxesSqlConditionsCount = filterComboboxesSqlConditions.Count;
                        for (int i = 0; i < filterComboboxesSqlConditionsCount; i++)
                        {
                            newAndPendingRequestsSqlSelectQuery = newAndPendingRequestsSqlSelectQuery + " "
                                + filterComboboxesSqlConditions[i];
                            if (i != filterComboboxesSqlConditionsCount - 1)
                            {
                                newAndPendingRequestsSqlSelectQuery += " AND";
                            }
                        }

                        if (filterComboboxesSqlConditions.Count != 0)
                        {
                            newAndPendingRequestsSqlSelectQuery += " AND ";
                        }

                        newAndPendingRequestsSqlSelectQuery += "(Requests.State = "
                            + (int)RequestService.RequestStates.Opened + " OR Requests.State = "
                            + (int)RequestService.RequestStates.Delivered + ")";

                        // Forger le UNION
                        string totalUnreadRequests = "SELECT COUNT(*) FROM (";
                        totalUnreadRequests += unreadRequestQuery + " UNION "
                            + newAndPendingRequestsSqlSelectQuery + ") req";
                        var totalUnreadRequestCount =
                            myTopTrackEntities.Database.SqlQuery<int>(totalUnreadRequests).First();
                        outStatistics.Add(System.Tuple.Create((byte)255, totalUnreadRequestCount));
                    }
                }
            }
        }

        /// <summary>
        /// To add a new request to the DB.
        /// </summary>
        /// <param name="ioRequest">Request to create</param>
        /// <param name="inContactId">Originating user</param>
        /// <param name="inAction">Create or send action.<br/>
        /// If action is "Create", the request state will be set totally opened.<br/>
        /// Options: "Create", "Send", "Read"
        /// </param>
        /// <param name="WorkItemId">Workitem id</param>
        /// <param name="HotlineId">Hotline id</param>
        /// <param name="TestTrackId">Testtrack id</param>
        /// <param name="MSSharedId">Shared id</param>
        /// <param name="TimeTrackId">Timetrack id</param>
        public static void AddRequest(Request ioRequest, int inContactId, string inAction, string WorkItemId, string HotlineId, string TestTrackId,
            string MSSharedId, string TimeTrackId)
        {
            using (var myTopTrackEntities = new TopTrackEntities())
            {
                // Change the state and save the first notification in DB if the action is "send"
                ChangeState(ioRequest, inAction, inContactId);

                // Affect the modifier
                Contact lContact = myTopTrackEntities.Contacts.Include("Company").FirstOrDefault(c => c.Id == inContactId);
                if (lContact.Company.Type != (byte)CompanyTypes.Seller)
                {
                    ioRequest.InterlocutorId = null;
                }

                ioRequest.ModifiedById = inContactId;

                // Modification date
                ioRequest.ModifiedDate = DateTime.Now;

                // Title constraints
                if (ioRequest.Title.Length > 100)
                {
                    ioRequest.Title = ioRequest.Title.Substring(0, 97) + "...";
                }

                // Add the request to DB
                myTopTrackEntities.Requests.Add(ioRequest);
                myTopTrackEntities.SaveChanges();

                // Workitem, hotline, testtrack, etc linking
                AddOrModifyLinks(myTopTrackEntities, ioRequest, WorkItemId, HotlineId, TestTrackId,
                    MSSharedId, TimeTrackId);

                // Save the links in DB
                myTopTrackEntities.SaveChanges();
            }
        }

        /// <summary>
        /// Update a request while the user is logged on TopTrack
        /// </summary>
        /// <param name="ioRequest">Request to modify</param>
        /// <param name="inAction">Action: 
        /// * Create no longer possible
        /// * Modify : The contact has modified request informations
        /// * Send : The contact has sent the request
        /// * Read : The contact has read the request</param>
        /// <param name="inMessageToAdd">Message to add to the request</param>
        public static void UpdateRequestUnderTopTrackCredentials(Request ioRequest, string inAction, string inMessageToAdd)
        {
            UpdateRequest(ioRequest, 117, inAction, inMessageToAdd, null, null, null, null, null, null);
        }

        /// <summary>
        /// Update a request with no addition of a new link
        /// </summary>
        /// <param name="ioRequest">Request to modify</param>
        /// <param name="inContactId">The contact doing the update.</param>
        /// <param name="inAction">Action: 
        /// * Create no longer possible
        /// * Modify : The contact has modified request informations
        /// * Send : The contact has sent the request
        /// * Read : The contact has read the request</param>
        /// <param name="inMessageToAdd">Message to add to the request</param>
        public static void UpdateRequest(Request ioRequest, int inContactId, string inAction, string inMessageToAdd)
        {
            UpdateRequest(ioRequest, inContactId, inAction, inMessageToAdd, null, null, null, null, null, null);
        }

        #endregion Public methods
    }
}
