/*
 * Static data-access helpers for contacts and their login accounts and roles. Most methods open
 * their own TopTrackEntities context and dispose it before returning, so the entities they return
 * are detached, and only navigation properties loaded with Include can be read afterwards. Several
 * list queries start from enabled contacts and sort by name. Deletion removes the linked accounts,
 * then either disables or removes the contact depending on whether any request or message refers
 * to it. Roles are granted and revoked by name through helpers that turn exceptions into false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TopTrack.Business.Models;
using System.Data.Entity;

namespace TopTrack.Business.Services
{
    public static class ContactService
    {
        /// <summary>
        /// If the key is generated by the database, SaveChanges writes it back onto this same
        /// instance, which is then returned.
        /// </summary>
        public static Contact AddContact(Contact contact)
        {
            using (var ctx = new TopTrackEntities())
            {
                ctx.Contacts.Add(contact);
                ctx.SaveChanges();
                return contact;
            }
        }

        public static Contact UpdateContact(Contact contact)
        {
            using (var ctx = new TopTrackEntities())
            {
                // Attaching the detached contact and marking it Modified makes every scalar column
                // overwrite the stored row, not just the ones that changed.
                ctx.Contacts.Attach(contact);
                ctx.Entry(contact).State = EntityState.Modified;

                // The account's UserName mirrors the contact's email. Only the first linked
                // account is checked, and its rename is saved in the same SaveChanges as the
                // contact.
                var user = ctx.AspNetUsers.FirstOrDefault(u => u.ContactId == contact.Id);
                if(user != null && user.UserName != contact.Email)
                {
                    user.UserName = contact.Email;
                    ctx.Entry(user).State = EntityState.Modified;
                }

                ctx.SaveChanges();
                return contact;
            }
        }

        public static void DeleteContactById(int id)
        {
            using (var ctx = new TopTrackEntities())
            {
                // Include loads the linked accounts so they can be removed through this same
                // context.
                var contact = ctx.Contacts.Include("AspNetUsers").FirstOrDefault(c => c.Id == id);

                if (contact.AspNetUsers != null && contact.AspNetUsers.Count > 0)
                {
                    // ToList copies the collection first, because removing an account also
                    // detaches it from contact.AspNetUsers, which would break enumeration of the
                    // live collection.
                    foreach (var target in contact.AspNetUsers.ToList())
                    {
                        ctx.AspNetUsers.Remove(target);
                    }
                }

                // A contact still referenced is kept so those rows keep a valid reference, and the
                // Disabled flag makes GetEnabledContacts hide it.
                if (IsContactUsed(ctx, id))
                {
                    // Logically delete contact
                    contact.Disabled = true;
                    ctx.Entry(contact).State = EntityState.Modified;
                }
                else
                {
                    // Physical delete of the contact
                    ctx.Contacts.Remove(contact);
                }
                // The account removals and the disable or delete are written in one call.
                ctx.SaveChanges();
            }
        }

        /// <summary>
        /// Removes only the first account linked to the contact, and leaves the contact row itself
        /// untouched.
        /// </summary>
        public static void DeleteAspnetUserByContactId(int id)
        {
            using (var ctx = new TopTrackEntities())
            {
                var user = ctx.AspNetUsers.FirstOrDefault(u => u.ContactId == id);
                ctx.AspNetUsers.Remove(user);
                ctx.SaveChanges();
            }
        }

        /// <summary>
        /// Returns a query that has not run yet and is bound to ctx. Callers chain ordering,
        /// Include and filters onto it, and it all runs as one SQL statement, so it must be
        /// enumerated before ctx is disposed.
        /// </summary>
        static IQueryable<Contact> GetEnabledContacts(TopTrackEntities ctx)
        {
            return ctx.Contacts.Where(c => c.Disabled == false);
        }

        public static List<Contact> GetAllContacts()
        {
            using (var ctx = new TopTrackEntities())
            {
                // ToList runs the query inside the using block; returning the query itself would
                // fail once the context is disposed.
                return GetEnabledContacts(ctx)
                    .OrderBy(c => c.Name)
                    .Include("AspNetUsers")
                    .Include("AspNetUsers.AspNetRoles")
                    .Include("Company")
                    .ToList();
            }
        }

        public static List<Contact> GetContactsOfCompany(int inCompanyId)
        {
            using (var ctx = new TopTrackEntities())
            {
                // The company filter placed after Include is still part of the single database
                // query.
                return GetEnabledContacts(ctx)
                    .OrderBy(c => c.Name)
                    .Include("AspNetUsers")
                    .Include("AspNetUsers.AspNetRoles")
                    .Include("Company")
                    .Where(c => c.CompanyId == inCompanyId)
                    .ToList();
            }
        }

        public static List<Contact> GetContactsOfReseller(int inResellerId)
        {
            using (var ctx = new TopTrackEntities())
            {
                // Unlike the enabled-only list methods, these queries do not test Disabled.
                List<Contact> res = new List<Contact>();

                // AddRange enumerates each query at once while the context is open.
                res.AddRange(ctx.Contacts.Include("AspNetUsers")
                            .Include("AspNetUsers.AspNetRoles")
                            .Include("Company")
                            .Where(c => c.CompanyId == inResellerId));

                // ToList reads the customer companies before the loop, so each per-company contact
                // query can run on the same context without an open reader. That costs one query
                // per customer company.
                foreach (var customerCompany in ctx.Companies.Where(c => c.SellerId == inResellerId).ToList())
                {
                    res.AddRange(ctx.Contacts.Include("AspNetUsers")
                            .Include("AspNetUsers.AspNetRoles")
                            .Include("Company")
                            .Where(c => c.CompanyId == customerCompany.Id));
                }

                // Example: reseller 5 whose customers are companies 8 and 9 gives the contacts of
                // companies 5, 8 and 9, merged in memory and ordered by Name.
                return res.OrderBy(c => c.Name).ToList();
            }
        }

        public static List<Contact> GetAldariaContacts()
        {
            // Each company id from GeneralService is queried through GetContactsOfCompany in its
            // own context. Each result is sorted only within its company, so the merged list is
            // sorted again by name.
            List<Contact> contacts = new List<Contact>();

            foreach (var item in GeneralService.GetAldariaSoftwareCompanyIds())
            {
                contacts = contacts.Concat(GetContactsOfCompany(item)).ToList();
            }

            return contacts.OrderBy(c => c.Name).ToList();
        }

        public static List<Contact> GetSupportContacts()
        {
            using (var ctx = new TopTrackEntities())
            {
                // Role membership is tested in the database through each account's roles.
                // AspNetUsers is not included, so the returned contacts do not carry their
                // accounts or roles.
                return GetEnabledContacts(ctx)
                    .OrderBy(c => c.Name)
                    .Where(c => c.AspNetUsers.Any(u => u.AspNetRoles.Any(r => r.Name == "Support")))
                    .ToList();
            }
        }

        public static List<Contact> GetDeveloperContacts()
        {
            using (var ctx = new TopTrackEntities())
            {
                // Same query as GetSupportContacts, with the Developer role name.
                return GetEnabledContacts(ctx)
                    .OrderBy(c => c.Name)
                    .Where(c => c.AspNetUsers.Any(u => u.AspNetRoles.Any(r => r.Name == "Developer")))
                    .ToList();
            }
        }

        public static Contact GetContactById(int id)
        {
            using (var ctx = new TopTrackEntities())
            {
                // Returns null when no contact has this id. Disabled contacts are found too,
                // unlike in the enabled-only lists.
                return ctx.Contacts.Include("AspNetUsers")
                    .Include("AspNetUsers.AspNetRoles")
                    .Include("Company")
                    .FirstOrDefault(c => c.Id == id);
            }
        }

        public static Contact GetContactByEmail(string inEmail)
        {
            using (var ctx = new TopTrackEntities())
            {
                // Returns the first contact whose Email matches, or null if none does.
                return ctx.Contacts.Include("AspNetUsers")
                    .Include("AspNetUsers.AspNetRoles")
                    .Include("Company")
                    .FirstOrDefault(c => c.Email == inEmail);
            }
            
        }

        public static Contact GetContactByAspNetUserId(string id)
        {
            using (var ctx = new TopTrackEntities())
            {
                // Two queries: the account is read first, then its ContactId is used in the
                // contact query. An account with a null ContactId matches no contact, so the
                // result is null.
                var user = ctx.AspNetUsers.FirstOrDefault(u => u.Id == id);
                return ctx.Contacts.FirstOrDefault(c => c.Id == user.ContactId);
            }
        }

        public static int GetContactIdFromAspnetUserId(string aspnetId)
        {
            using (var ctx = new TopTrackEntities())
            {
                var user = ctx.AspNetUsers.FirstOrDefault(u => u.Id == aspnetId);
                // Requires the account to be linked to a contact; Value on a null ContactId throws
                // InvalidOperationException.
                return user.ContactId.Value;
            }
        }

        public static bool IsAspNetUserContact(int id)
        {
            using (var ctx = new TopTrackEntities())
            {
                // True when at least one account points at this contact.
                return ctx.AspNetUsers.FirstOrDefault(u => u.ContactId == id) != null;
            }
        }

        // ctx : DB context
        // id : contact id
        private static bool IsContactUsed(TopTrackEntities ctx, int id)
        {
            // A contact counts as used if any of seven request columns refers to it, or any
            // message does. Any checks existence in the database without loading rows.
            if (
                ctx.Requests.Any(r => r.ClosedById == id ||
                                    r.CheckedById == id ||
                                    r.ResolvedById == id ||
                                    r.SubmittedById == id ||
                                    r.SellerContactId == id ||
                                    r.CustomerContactId == id ||
                                    r.CreatedById == id) ||
                ctx.Messages.Any(m => m.ContactId == id)
                )
                return true;

            return false;
        }

        /// <summary>
        /// Returns true when no account uses this UserName. When ContactId is nonzero and that
        /// contact's current Email equals the name, it returns true, so a contact being updated can
        /// keep its own login name.
        /// </summary>
        public static bool IsUserNameAvailable(string Username, int ContactId)
        {
            using (var ctx = new TopTrackEntities())
            {
                // Le username peut être celui du contact en cours d'update
                if(ContactId != 0)
                {
                    var contact = ctx.Contacts.FirstOrDefault(c => c.Id == ContactId);
                    if (contact != null && contact.Email == Username)
                        return true;
                }

                // The name is checked against account UserNames, which UpdateContact keeps equal
                // to the contacts' emails.
                return !ctx.AspNetUsers.Any(u => u.UserName == Username);
            }
        }

        public static bool IsAldariaContact(Contact inContact)
        {
            // Classification is delegated to GeneralService using the contact's company id.
            return GeneralService.IsAldariaCompany(inContact.CompanyId);
        }

        public static bool IsAldariaContact(int inContactId)
        {
            // Loads the contact in its own context, then classifies it by its CompanyId.
            Contact contact = GetContactById(inContactId);
            return GeneralService.IsAldariaCompany(contact.CompanyId);
        }

        public static bool IsResellerContact(Contact inContact)
        {
            return GeneralService.IsResellerCompany(inContact.CompanyId);
        }

        public static bool IsCustomerContact(Contact inContact)
        {
            return GeneralService.IsCustomerCompany(inContact.CompanyId);
        }

        public static bool IsSupportContact(TopTrackEntities ctx, int inContactId)
        {
            // Loads the accounts and roles on the caller's context, so the overload below can
            // inspect them in memory. A missing contact reaches that overload as null and gives
            // false.
            return IsSupportContact(ctx.Contacts.Include("AspNetUsers").Include("AspNetUsers.AspNetRoles").FirstOrDefault(c => c.Id == inContactId));
        }

        public static bool IsSupportContact(Contact inContact)
        {
            if (inContact == null)
                return false;
            // Needs AspNetUsers and their roles to be loaded already, as GetContactById and the
            // overload above do.
            return inContact.AspNetUsers.Any(u => u.AspNetRoles.Any(r => r.Name == "Support"));
        }

        public static bool IsManagerContact(TopTrackEntities ctx, int inContactId)
        {
            // Same check as IsSupportContact, for the Manager role, done on the caller's context;
            // an unknown id gives false.
            Contact contact = ctx.Contacts.Include("AspNetUsers").Include("AspNetUsers.AspNetRoles").FirstOrDefault(c => c.Id == inContactId);
            if (contact == null)
                return false;
            return contact.AspNetUsers.Any(u => u.AspNetRoles.Any(r => r.Name == "Manager")); 
        }

        public static bool IsContactInList(int contactId, List<Contact> contactsList)
        {
            bool isInList = false;
            // Linear scan by Id that stops at the first match; an empty list gives false.
            foreach (Contact c in contactsList)
            {
                if (c.Id == contactId)
                {
                    isInList = true;
                    break;
                }
            }
            return isInList;
        }

        public static bool SetRoleToUser(string inUserId, bool inAdministrator, bool inSupport, bool inManager, bool inDeveloper)
        {
            // Each of the four roles is added when its flag is true and removed otherwise, each
            // with its own context and save. Because &= does not short-circuit, all four calls run
            // even after one fails. A failure leaves earlier changes in place, and res ends true
            // only if every call succeeded.
            bool res = true;

            if (inAdministrator)
            {
                res &= AddAdminRoleToUser(inUserId);
            }
            else
            {
                res &= RemoveAdminRoleToUser(inUserId);
            }
            if (inSupport)
            {
                res &= AddSupportRoleToUser(inUserId);
            }
            else
            {
                res &= RemoveSupportRoleToUser(inUserId);
            }

            if (inManager)
            {
                res &= AddManagerRoleToUser(inUserId);
            }
            else
            {
                res &= RemoveManagerRoleToUser(inUserId);
            }

            if (inDeveloper)
            {
                res &= AddDeveloperRoleToUser(inUserId);
            }
            else
            {
                res &= RemoveDeveloperRoleToUser(inUserId);
            }

                return res;
        }

        private static bool AddRoleToUser(string inUserId, string inRoleName)
        {
            var res = false;
            try
            {
                using (var ctx = new TopTrackEntities())
                {
                    // The role is looked up by its name.
                    var role = ctx.AspNetRoles.FirstOrDefault(r => r.Name == inRoleName);
                    // The user's roles are loaded with Include before the role is added to them.
                    // Any exception from the lookups or the save is caught below and reported as
                    // false.
                    ctx.AspNetUsers.Include("AspNetRoles").FirstOrDefault(u => u.Id == inUserId).AspNetRoles.Add(role);
                    ctx.SaveChanges();
                    res = true;
                }
            }
            catch (Exception)
            {
                // Turning exceptions into false lets SetRoleToUser combine the results.
                res = false;
            }

            return res;
        }

        public static bool AddAdminRoleToUser(string idUser)
        {
            return AddRoleToUser(idUser, "Admin");
        }

        public static bool AddSupportRoleToUser(string idUser)
        {
            return AddRoleToUser(idUser, "Support");
        }

        public static bool AddManagerRoleToUser(string idUser)
        {
            return AddRoleToUser(idUser, "Manager");
        }

        public static bool AddDeveloperRoleToUser(string idUser)
        {
            return AddRoleToUser(idUser, "Developer");
        }

        private static bool RemoveRoleToUser(string id, string roleName)
        {
            var res = false;
            try
            {
                using (var ctx = new TopTrackEntities())
                {
                    var user = ctx.AspNetUsers.FirstOrDefault(u => u.Id == id);
                    // Unlike AddRoleToUser, the user's roles are not loaded with Include before
                    // Remove is called.
                    user.AspNetRoles.Remove(ctx.AspNetRoles.FirstOrDefault(r => r.Name == roleName));
                    ctx.SaveChanges();
                }
                // res becomes true only after the context has saved and been disposed without an
                // exception.
                res = true;
            }
            catch (Exception)
            {
                res = false;
            }

            return res;
        }

        public static bool RemoveAdminRoleToUser(string id)
        {
            return RemoveRoleToUser(id, "Admin");
        }

        public static bool RemoveSupportRoleToUser(string id)
        {
            return RemoveRoleToUser(id, "Support");
        }

        public static bool RemoveManagerRoleToUser(string id)
        {
            return RemoveRoleToUser(id, "Manager");
        }

        public static bool RemoveDeveloperRoleToUser(string id)
        {
            return RemoveRoleToUser(id, "Developer");
        }
    }
}
