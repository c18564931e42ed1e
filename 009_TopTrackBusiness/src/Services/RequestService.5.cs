/*
 * Builds a query for a lightweight list of requests by narrowing the Requests table through a
 * chain of optional filters taken from combobox values. A free-text match is applied first.
 * Role-based sets for support and manager users come next, then seller, customer, interlocutor,
 * type, product, application, area, resolved-version and priority filters, each applied in turn to
 * the same query. Most integer filters are skipped when negative and matched when positive, and
 * zero has its own meaning for a few of them. Only the RequestLight part of each row is returned.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Security;
using System.Security.Principal;
using TopTrack.Business.Models;
using TopTrack.Business.API;

namespace TopTrack.Business.Services
{
    public static partial class RequestService
    {
        #region private methods

        /// <summary>
        /// Returns the composed query without running it, unless both role sets are merged.
        /// inUserContact's Company.Type decides which text fields are searched, how interlocutors
        /// are hidden and whether the priority cap applies.
        /// </summary>
        private static IQueryable<RequestLight> GetFilteredRequestsByComboboxes(TopTrackEntities inCtx, IPrincipal inUser, Contact inUserContact, int inSupportDomainId, int inManagerDomainId, int inSellerCompanyId, int inSellerContactId, int inCustomerCompanyId, int inCustomerContactId, int inInterlocutorId, int inTypeId, int inProductId, int inApplicationId, int inAreaId, int inResolvedIn, int? inMaxPriority, string inContainsText)
        {
            // Read once and captured by the lambdas below, so the query compares against a fixed
            // value. In the text search, an empty or null text matches every request. Editor users
            // and company type 2 also search ResellerNotes, and only editor users also search the
            // support, manager and developer comments.
            var userContactCompanyType = inUserContact.Company.Type;
            // The command timeout is 10 * 60 = 600 seconds. It is set on the shared context, so
            // this query and later commands issued through the same context get the longer limit.
            inCtx.Database.CommandTimeout = 10 * 60;
            // fetch requests
            var requests = from request in inCtx.Requests.AsNoTracking().Where(r => string.IsNullOrEmpty(inContainsText) || r.Description.Contains(inContainsText) || r.Workaround.Contains(inContainsText) || r.Resolution.Contains(inContainsText)
                                                                               || ((userContactCompanyType == (byte)ECompanyType.Editor || userContactCompanyType == 2) && r.ResellerNotes.Contains(inContainsText))
                                                                               || (userContactCompanyType == (byte)ECompanyType.Editor && (r.SupportComment.Contains(inContainsText) || r.ManagerComment.Contains(inContainsText) || r.DeveloperComment.Contains(inContainsText)))
                                                                                  )
                            select new FilteredRequestView
                            {
                                // The domain, product and company ids are projected beside the
                                // request so the later filters can test them directly. The final
                                // Select drops them.
                                ApplicationSupportDomain = request.Application.SupportDomainId,
                                ApplicationManagerDomain = request.Application.ManagerDomainId,
                                Product = request.Application.ProductId,
                                SellerCompanyId = request.SellerCompanyId,
                                CustomerCompanyId = request.CustomerCompanyId,
                                Request = new RequestLight
                                {
                                    Id = request.Id,
                                    State = request.State,
                                    Title = request.Title,
                                    ApplicationId = request.ApplicationId,
                                    AreaId = request.AreaId,
                                    VersionId = request.VersionId,
                                    Reference = request.Reference,
                                    Type = request.Type,
                                    Severity = request.Severity,
                                    ResolutionType = request.ResolutionType,
                                    CreatedBy = request.ContactCreate.Name,
                                    CreatedDate = request.CreatedDate,
                                    SubmittedBy = request.ContactSubmit.Name,
                                    SubmittedDate = request.SubmittedDate,
                                    CheckedBy = request.ContactCheck.Name,
                                    CheckedDate = request.CheckedDate,
                                    CheckedType = request.CheckedType,
                                    CheckedSeverity = request.CheckedSeverity,
                                    ResolvedBy = request.ContactResolve.Name,
                                    ResolvedDate = request.ResolvedDate,
                                    ResolvedVersionId = request.ResolvedVersionId,
                                    AlsoResolvedInVersionId = request.AlsoResolvedInVersionId,
                                    ClosedBy = request.ContactClose.Name,
                                    ClosedDate = request.ClosedDate,
                                    Priority = request.Priority,
                                    InterlocutorId = request.InterlocutorId,
                                    SellerId = request.SellerContactId,
                                    CustomerId = request.CustomerContactId,
                                    Interlocutor = request.ContactInterlocutor.Name,
                                    SellerContact = request.SellerContact.Name,
                                    SellerCompany = request.SellerCompany.Name,
                                    SellerCompanyColor = request.SellerCompany.Color,
                                    CustomerCompany = request.CustomerCompany.Name,
                                    CustomerContact = request.CustomerContact.Name,
                                    SupportContact = request.SupportContact.Name,
                                    DeveloperContact = request.DeveloperContact.Name,
                                    CheckedPriority = request.CheckedPriority,
                                    EstimatedHours = request.EstimatedHours,
                                    SupportMinutes = request.SupportMinutes,
                                    ModifiedBy = request.ContactModified.Name,
                                    ModifiedDate = request.ModifiedDate,
                                    Category = request.Category,
                                    Links = request.Links,
                                    AttachmentCount = request.Attachments.Count,
                                    AskEstimateDate = request.AskEstimateDate,
                                    Tags = request.Tags,
                                    CheckedSubPriority = request.CheckedSubPriority,
                                }
                            };

            // rqs holds the support set and rqs2 the manager set. Each stays null when the user
            // lacks the role or passes a negative domain id such as -1.
            IQueryable<FilteredRequestView> rqs = null, rqs2 = null;

            // filter is an exception because filters overlap : admim or superadmin can be support and manager on the same domain
            // need to do union without distinct for good count
            bool isSupport = inUser.IsInRole("Support");
            bool IsManager = inUser.IsInRole("Manager");
            if (isSupport)
            {
                // A support domain id of zero means all domains. Requests in state 4 or above,
                // other than 12, are kept unless their effective type is 3. Requests in any other
                // state are kept regardless of type.
                if (inSupportDomainId == 0)
                {
                    // states from 4 except 12 : exclude type 3 (checked type first), other states all kept
                    rqs = from r in requests
                          .Where(r => (r.Request.State >= 4 && r.Request.State != 12)
                                       ? (r.Request.CheckedType != null ? r.Request.CheckedType != 3 : r.Request.Type != 3)
                                       : true)
                          select r;
                }
                else if (inSupportDomainId > 0)
                {
                    // A positive id applies the same type rule, limited to applications whose
                    // support domain matches that id.
                    rqs = from r in requests
                          .Where(r => r.ApplicationSupportDomain == inSupportDomainId
                                       && ((r.Request.State >= 4 && r.Request.State != 12)
                                           ? (r.Request.CheckedType != null ? r.Request.CheckedType != 3 : r.Request.Type != 3)
                                           : true))
                          select r;
                }
            }
            // The manager set takes the other side of the type rule: only effective type 3 in
            // states from 4 except 12, so requests below state 4 or in state 12 never enter it.
            // For example, a request in state 5 with Type 3 but CheckedType 1 uses the checked
            // type, so it falls in the support set and not here.
            if (IsManager)
            {
                if (inManagerDomainId == 0)
                {
                    // states from 4 except 12 : only type 3 (checked type first)
                    rqs2 = from r in requests.Where(r => r.Request.State >= 4 && r.Request.State != 12
                                                         && (r.Request.CheckedType != null ? r.Request.CheckedType == 3 : r.Request.Type == 3))
                           select r;
                }
                else if (inManagerDomainId > 0)
                {
                    // The same rule, limited to applications whose manager domain matches the id.
                    rqs2 = from r in requests.Where(r => r.ApplicationManagerDomain == inManagerDomainId && r.Request.State >= 4 && r.Request.State != 12
                                                         && (r.Request.CheckedType != null ? r.Request.CheckedType == 3 : r.Request.Type == 3))
                           select r;
                }
            }
            // AsEnumerable runs the support query, and Enumerable.Union combines it in memory with
            // the results of the manager query. AsQueryable wraps the merged list, so every Where
            // below runs in memory instead of in SQL.
            if (isSupport && IsManager && inSupportDomainId != -1 && inManagerDomainId != -1)
            {
                // fetch results -- cannot distinct / group by because order clause after is abadonned ...
                requests = rqs.AsEnumerable().Union(rqs2).AsQueryable<FilteredRequestView>();
            }
            else if (rqs != null)
            {
                // Only the support set was built, so it replaces the text-filtered query.
                requests = rqs;
            }
            else if (rqs2 != null)
            {
                // Only the manager set was built. If neither role produced a set, requests keeps
                // the text-filtered rows with no state or type restriction.
                requests = rqs2;
            }

            if (inSellerCompanyId > 0)
            {
                // A positive seller company id keeps only requests sold by that company.
                requests = requests.Where(r => r.SellerCompanyId == inSellerCompanyId);
            }
            // For a non-editor user, a positive seller contact id also requires that the request
            // has no interlocutor. Editor users match on the seller contact alone.
            if (inSellerContactId > 0)
            {
                // case for interlocutors in editor company
                if (userContactCompanyType != (byte)ECompanyType.Editor)
                {
                    requests = requests.Where(r => r.Request.SellerId == inSellerContactId && r.Request.InterlocutorId == null);
                }
                else
                {
                    requests = requests.Where(r => r.Request.SellerId == inSellerContactId);
                }
            }
            else if (inSellerContactId == 0)
            {
                // Zero asks for no particular seller contact, but non-editor users still see only
                // requests without an interlocutor. A negative id adds no filter.
                if (userContactCompanyType != (byte)ECompanyType.Editor)
                {
                    requests = requests.Where(r => r.Request.InterlocutorId == null);
                }
            }

            if (inCustomerCompanyId > 0)
            {
                // A positive customer company id keeps only that company's requests.
                requests = requests.Where(r => r.CustomerCompanyId == inCustomerCompanyId);
            }
            // Mirrors the seller contact rule: for a non-editor user, a matching customer contact
            // only counts on requests without an interlocutor.
            if (inCustomerContactId > 0)
            {
                // case for interlocutors in editor company
                if (userContactCompanyType != (byte)ECompanyType.Editor)
                {
                    requests = requests.Where(r => r.Request.CustomerId == inCustomerContactId && r.Request.InterlocutorId == null);
                }
                else
                {
                    requests = requests.Where(r => r.Request.CustomerId == inCustomerContactId);
                }
            }
            else if (inCustomerContactId == 0)
            {
                // As with sellers, zero hides interlocutor requests from non-editor users only.
                if (userContactCompanyType != (byte)ECompanyType.Editor)
                {
                    requests = requests.Where(r => r.Request.InterlocutorId == null);
                }
            }

            if (inInterlocutorId > 0)
            {
                // The seller contact stands in for a missing interlocutor. With an id of 7, the
                // filter keeps requests whose interlocutor is 7, or that have no interlocutor and
                // seller contact 7.
                requests = requests.Where(r => r.Request.InterlocutorId == inInterlocutorId
                                    || (r.Request.InterlocutorId == null && r.Request.SellerId == inInterlocutorId));
            }
            else if (inInterlocutorId == 0)
            {
                // Zero keeps only requests without an interlocutor. This stacks with the seller
                // and customer filters above.
                requests = requests.Where(r => r.Request.InterlocutorId == null);
            }

            if (inTypeId > 0)
            {
                // The checked type, when set, takes precedence over the submitted type, as in the
                // role sets.
                requests = requests.Where(r => (r.Request.CheckedType != null ? r.Request.CheckedType == inTypeId : r.Request.Type == inTypeId));
            }
            if (inProductId > 0)
            {
                // The product comes from the request's application, projected earlier.
                requests = requests.Where(r => r.Product == inProductId);
            }
            if (inApplicationId > 0)
            {
                requests = requests.Where(r => r.Request.ApplicationId == inApplicationId);
            }
            if (inAreaId > 0)
            {
                requests = requests.Where(r => r.Request.AreaId == inAreaId);
            }
            if (inResolvedIn > 0)
            {
                // Matches the main resolved version only. AlsoResolvedInVersionId is not tested.
                requests = requests.Where(r => r.Request.ResolvedVersionId == inResolvedIn);
            }
            // The priority cap applies only to editor users. Requests without a checked priority
            // are dropped. For example, a cap of 2 keeps checked priorities 1 and 2 and drops 3.
            if (userContactCompanyType == (byte)ECompanyType.Editor
                && inMaxPriority.HasValue)
            {
                requests = requests.Where(r => r.Request.CheckedPriority != null).Where(r => r.Request.CheckedPriority <= inMaxPriority);
            }
            // The projection discards the helper ids and returns the request rows in the query's
            // existing order, which is left unspecified here.
            return requests.Select(r => r.Request);
        }
        #endregion
    }
}
