using System;
using System.Net.Mail;
using System.Collections.Generic;
using System.Linq;
using TopTrack.Business.Models;
using System.Web;
using System.Data.Entity;

namespace TopTrack.Business.Services
{
    /// <summary>
    /// Stateless data-access helpers. Every method opens its own TopTrackEntities context and
    /// disposes it before returning, so returned entities are detached and changes to them are not
    /// saved until they go back through an Update method.
    /// </summary>
    public static class GeneralService
    {
        #region Constants

        /// <summary>
        /// Product id used when no product is given elsewhere.
        /// </summary>
        public const int DefaultProductId = 2;

        public const string TopTrackServerName = "tracker-srv.example";

        #endregion


        #region Application & Module management

        /// <summary>
        /// Add an application.
        /// </summary>
        /// <param name="application"></param>
        public static void AddApplication(Application application)
        {
            using (var ctx = new TopTrackEntities())
            {
                ctx.Applications.Add(application);
                ctx.SaveChanges();
            }
        }


        /// <summary>
        /// Update one row in table for selected application.
        /// </summary>
        /// <param name="application"></param>
        public static void UpdateApplication(Application application)
        {
            using (var ctx = new TopTrackEntities())
            {
                ctx.Applications.Attach(application);
                // Marking the entry Modified writes all columns, so the passed object must hold
                // the complete current row, not only the changed fields.
                ctx.Entry(application).State = System.Data.Entity.EntityState.Modified;
                ctx.SaveChanges();
            }
        }

        
        /// <summary>
        /// Delete one row in table for selected application.
        /// </summary>
        /// <param name="id"></param>
        public static void DeleteApplicationById(int id)
        {
            using (var ctx = new TopTrackEntities())
            {
                var application = ctx.Applications.FirstOrDefault(a => a.Id == id);

                ctx.Applications.Remove(application);
                ctx.SaveChanges();
            }
        }


        /// <summary>
        /// Get all application of a product or all if productId = -1.
        /// Sort by product Id and name by default
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static List<Application> GetApplications(int productId = -1)
        {
            using (var ctx = new TopTrackEntities())
            {
                // -1 is the sentinel for "all products". Any other value filters by ProductId, and
                // an id with no applications yields an empty list.
                if (productId == -1)
                    return
                        ctx.Applications.OrderBy(a => a.ProductId).ThenBy(a => a.Name).AsNoTracking().ToList();
                else
                    return
                        ctx.Applications.Where(a => a.ProductId == productId).OrderBy(a => a.Name).AsNoTracking().ToList();
            }
        }


        /// <summary>
        /// Get all application + Include related entities: Product
        /// </summary>
        /// <returns></returns>
        public static List<Application> GetApplicationsIncludeRelatedEntities()
        {
            using (var ctx = new TopTrackEntities())
            {
                // The string names passed to Include must match the navigation property names
                // exactly, or EF throws at query time.
                return ctx.Applications.Include("Product").Include("SupportDomain").Include("ManagerDomain").OrderBy(a => a.Name).AsNoTracking().ToList(); ;
            }
        }
        

        /// <summary>
        /// Get application by id
        /// </summary>
        /// <param name="inApplicationId"></param>
        /// <returns></returns>
        public static Application GetApplicationById(int inApplicationId)
        {
            using (var ctx = new TopTrackEntities())
            {
                // Find first checks the context's local cache and otherwise queries by key. It
                // returns null for an unknown id.
                return ctx.Applications.Find(inApplicationId);
            }
        }


        /// <summary>
        /// Get application by id + include related entities
        /// </summary>
        /// <param name="applicationId"></param>
        /// <returns></returns>
        public static Application GetApplicationByIdIncludeRelatedEntities(int applicationId)
        {
            using (var ctx = new TopTrackEntities())
            {
                return ctx.Applications.Include("Product").Include("SupportDomain").Include("ManagerDomain").FirstOrDefault(a => a.Id == applicationId);
            }
        }


        /// <summary>
        /// Return an application given a specified request Id
        /// </summary>
        /// <param name="inRequestId"></param>
        /// <returns></returns>
        public static Application GetApplicationByRequestId(int inRequestId)
        {
            using (var ctx = new TopTrackEntities())
            {
                // If no request has this id, request is null and the next line throws instead of
                // returning null.
                var request = ctx.Requests.Find(inRequestId);
                return ctx.Applications.FirstOrDefault(a => a.Id == request.ApplicationId);
            }
        }


        /// <summary>
        /// Return an application given a specified product id and application name
        /// </summary>
        /// <param name="inProductId"></param>
        /// <param name="inApplicationName"></param>
        /// <returns></returns>
        public static Application GetApplicationByProductAndName(int inProductId, string inApplicationName)
        {
            using (var ctx = new TopTrackEntities())
            {
                return ctx.Applications.FirstOrDefault(a => (a.ProductId == inProductId && a.Name == inApplicationName));
            }
        }

        /// <summary>
        /// Return if the specified application is a CAM application
        /// </summary>
        /// <param name="applicationId"></param>
        /// <returns></returns>
        public static bool IsCamApplication(int applicationId)
        {
            using (var ctx = new TopTrackEntities())
            {
                var application = ctx.Applications.Find(applicationId);

                // Tests membership of SupportDomainId in the fixed set 2, 4, 6, 7. Find returns
                // null for an unknown id, and reading SupportDomainId on null throws
                // NullReferenceException.
                return 
                    (application.SupportDomainId == 2)
                        ||
                    (application.SupportDomainId == 4)
                        ||
                    (application.SupportDomainId == 6)
                        ||
                    (application.SupportDomainId == 7);
            }
        }

        /// <summary>
        /// Returns true only for SupportDomainId 1 or 3. An unknown applicationId throws here in
        /// the same way as in IsCamApplication.
        /// </summary>
        public static bool IsCadApplication(int applicationId)
        {
            using (var ctx = new TopTrackEntities())
            {
                var application = ctx.Applications.Find(applicationId);

                return (application.SupportDomainId == 1
                    || application.SupportDomainId == 3);
            }
        }

        #endregion



        #region Versions

        /// <summary>
        /// Get all versions from all products.
        /// </summary>
        /// <returns></returns>
        public static List<Business.Models.Version> GetVersions()
        {
            using (var ctx = new TopTrackEntities())
            {
                return ctx.Versions.AsNoTracking().ToList();
            }
        }


        /// <summary>
        /// Get all versions from all products.
        /// </summary>
        /// <returns></returns>
        public static List<Business.Models.Version> GetVersionsIncludeRelatedEntities()
        {
            using (var ctx = new TopTrackEntities())
            {
                return ctx.Versions.Include("Product").AsNoTracking().ToList();
            }
        }


        /// <summary>
        /// Return all version from a specified product id
        /// </summary>
        /// <param name="inProductId"></param>
        /// <param name="inAccessLevel"></param>
        /// <param name="inGetVirtualVersions">True to get also virtual versions</param>
        /// <returns></returns>
        public static List<Business.Models.Version> GetVersionsOfProductOrderByDate(int inProductId, bool inGetVirtualVersions, bool inGetHiddenVersions, byte inAccessLevel = 0)
        {
            using (var ctx = new TopTrackEntities())
            {
                // Filtering runs in SQL. AsEnumerable is needed before the sort because a custom
                // IComparer such as AlphanumComparer cannot be translated by LINQ to Entities. An
                // inProductId of -1 means all products. Only versions with AccessLevel at or above
                // inAccessLevel are kept, so the default of 0 keeps every level.
                return ctx.Versions.AsNoTracking()
                    .Where(v =>
                        (inProductId != -1? v.ProductId == inProductId: true)
                        && v.AccessLevel >= inAccessLevel
                        && (inGetVirtualVersions? true: !v.IsVirtual)
                        && (inGetHiddenVersions? true: !v.IsHidden)
                    ).AsEnumerable()
                    .OrderByDescending(v => v.Date)
                    .ThenByDescending(v => v.Name, new AlphanumComparer())
                    .ToList();
            }
        }


        /// <summary>
        /// Return all version of a specified product
        /// </summary>
        /// <param name="inProductId"></param>
        /// <returns></returns>
        public static List<Business.Models.Version> GetVersionsOfProduct(int inProductId)
        {
            using (var ctx = new TopTrackEntities())
            {
                // Ordering by product name and alphanumeric name happens in memory, after the rows
                // are loaded, for the same translation reason.
                return ctx.Versions.AsNoTracking().Where(v => inProductId != -1 ? v.ProductId == inProductId : true).AsEnumerable().OrderBy(v => v.Product.Name).ThenByDescending(v => v.Name, new AlphanumComparer()).ToList();
            }
        }


        /// <summary>
        /// Return a version by id
        /// </summary>
        /// <param name="inVersionId"></param>
        /// <returns></returns>
        public static Business.Models.Version GetVersionById(int inVersionId)
        {
            using (var ctx = new TopTrackEntities())
            {
                return ctx.Versions.Find(inVersionId);
            }
        }

        /// <summary>
        /// Return a version by id + include related entities
        /// </summary>
        /// <param name="inVersionId"></param>
        /// <returns></returns>
        public static Business.Models.Version GetVersionByIdIncludeRelatedEntities(int inVersionId)
        {
            using (var ctx = new TopTrackEntities())
            {
                return ctx.Versions.Include("Product").FirstOrDefault(v => v.Id == inVersionId);
            }
        }


        /// <summary>
        /// Return a version given a specified product id and version name
        /// There is done a comparison by string containing the search criterias
        /// </summary>
        /// <param name="inProductId"></param>
        /// <param name="inVersionString"></param>
        /// <returns></returns>
        public static Business.Models.Version GetVersionByProductAndName(int inProductId, string inVersionString)
        {
            using (var ctx = new TopTrackEntities())
            {
                Business.Models.Version version = null;
                // Same retry rule as the saves: up to 10 query attempts one second apart. If all
                // ten fail, null is returned, exactly as when no version matches.
                for (int i = 0; i < 10; i++)     // 10 Retry
                {
                    try
                    {
                        // Matches by substring, not equality, so "6.1" also matches "6.10" or "6.1
                        // (SP1)". With no ordering, which of several matches is returned is not
                        // fixed.
                        version = ctx.Versions.FirstOrDefault(v => (v.ProductId == inProductId && v.Name.Contains(inVersionString)));
                        break;
                    }
                    catch
                    {
                        System.Threading.Thread.Sleep(1000);
                        continue;
                    }
                }

                return version;
            }
        }


        /// <summary>
        /// Return a list of version for the version calendar
        /// </summary>
        /// <param name="inProductId"></param>
        /// <param name="inAccessLevel"></param>
        /// <returns></returns>
        public static IEnumerable<Business.Models.Version> GetVersionsForCalendarEvents(int inProductId, byte inAccessLevel)
        {
            using (var ctx = new TopTrackEntities())
            {
                // Only virtual versions with a date become calendar events. The array is
                // materialized while the context is open, so Product is already loaded when it is
                // read.
                return ctx.Versions.Include("Product").AsNoTracking()
                    .Where(v => v.IsVirtual && v.Date != null &&
                        (inProductId != -1? v.ProductId == inProductId: true) 
                        && v.AccessLevel >= inAccessLevel)
                    .ToArray();
            }
        }


        /// <summary>
        /// Add a version to a product
        /// </summary>
        /// <param name="inProductId"></param>
        /// <param name="inVersionString"> Name of version.</param>
        /// <param name="inAccessLevel"> Access level for the specified version.</param>
        public static Business.Models.Version AddVersion(int inProductId, string inVersionString, Business.Models.AccessLevel inAccessLevel, DateTime inDate, bool inIsHidden)
        {
            using (var ctx = new TopTrackEntities())
            {
                var version = new Business.Models.Version() { ProductId = inProductId, Name = inVersionString, AccessLevel = (byte)inAccessLevel, Date = inDate, IsVirtual = false, IsHidden = inIsHidden };
                ctx.Versions.Add(version);
                ctx.SaveChanges();

                return version;
            }
        }


        /// <summary>
        /// Add a version
        /// </summary>
        /// <param name="inVersion"></param>
        public static void AddVersion(Business.Models.Version inVersion)
        {
            using (var ctx = new TopTrackEntities())
            {
                ctx.Versions.Add(inVersion);
                ctx.SaveChanges();
            }
        }


        /// <summary>
        /// Update one row in table for selected version.
        /// </summary>
        /// <param name="version"></param>
        /// <param name="inAccessLevel"></param>
        /// <param name="inDate"></param>
        /// <param name="inIsHidden"></param>
        public static void UpdateVersion(Business.Models.Version version, Business.Models.AccessLevel inAccessLevel, DateTime inDate, bool inIsHidden)
        {
            using (var ctx = new TopTrackEntities())
            {
                // The fields are set on the caller's object before Attach. Marking the entry
                // Modified then writes every column, not only these three.
                version.AccessLevel = (byte)inAccessLevel;
                version.Date = inDate;
                version.IsHidden = inIsHidden;

                ctx.Versions.Attach(version);
                ctx.Entry(version).State = System.Data.Entity.EntityState.Modified;

                // Up to 10 save attempts one second apart. A final failure is swallowed, so
                // callers get no exception and the row may be left unchanged.
                for (int i = 0; i < 10; i++)     // 10 Retry
                {
                    try
                    {
                        ctx.SaveChanges();
                        break;
                    }
                    catch
                    {
                        System.Threading.Thread.Sleep(1000);
                        continue;
                    }
                }
            }
        }


        /// <summary>
        /// Saves the whole version first, then mails the fixed recipient only for virtual versions
        /// that have a date. SaveChanges throws on failure, so no mail goes out for an unsaved
        /// change. The mail is sent on every such update, even if the date did not change.
        /// </summary>
        public static void UpdateVersion(Business.Models.Version inVersion)
        {
            using (var ctx = new TopTrackEntities())
            {
                ctx.Versions.Attach(inVersion);
                ctx.Entry(inVersion).State = System.Data.Entity.EntityState.Modified;
                ctx.SaveChanges();

                // The product is read only to build the "product version" text used in the mail.
                var product = ctx.Products.Find(inVersion.ProductId);

                if (inVersion.IsVirtual)
                {
                    if (inVersion.Date != null)
                    {
                        // Envoyer mail à patchmaker
                        SendMailToPatchMaker(product.Name + " " + inVersion.Name, (DateTime)inVersion.Date);
                    }
                }
            }
        }


        /// <summary>
        /// Delete one row in table for selected version.
        /// </summary>
        /// <param name="inId"></param>
        public static void DeleteVersionById(int inId)
        {
            using (var ctx = new TopTrackEntities())
            {
                var version = ctx.Versions.FirstOrDefault(v => v.Id == inId);

                ctx.Versions.Remove(version);
                ctx.SaveChanges();
            }
        }



        /// <summary>
        /// Before adding a version, derives its name suffix and access level from the last two
        /// dot-separated numbers of inVersionString. When the middle number is 400 or more, the
        /// last number is an iteration counted in blocks of 20: 0-19 adds " (RTM)", 20-39 adds "
        /// (SP1)", 40-59 adds " (SP2)". For example, "x.2010.45" gives 45 / 20 = 2, so the name
        /// becomes "x.2010.45 (SP2)". Iterations that are exact multiples of 20 (0, 20, 40…) are
        /// also forced to AccessLevel.Dev.
        /// </summary>
        public static Business.Models.Version AddVersionAndApproximateIteration(int inProductId, string inVersionString, AccessLevel inAccessLevel, bool inIsHidden)
        {
            using (var ctx = new TopTrackEntities())
            {
                // Recherche si x.xxxx.xx + 1 doit passer en release ou SP (ex: 6.0418 est une iter et 6.0420 est une SP)
                int lastPoint = inVersionString.LastIndexOf(".");
                // Everything after the last dot must parse as an int, or Int32.Parse throws
                // FormatException. A string with no dot makes lastPoint -1, and the LastIndexOf
                // call below then throws.
                int iteration = Int32.Parse(inVersionString.Substring(lastPoint + 1));

                // With only one dot, indexBegin is -1, so the whole part before that dot is parsed
                // as the middle number. For example, "6.0418" parses 6, which is below 400 and
                // takes the else branch.
                int indexBegin = inVersionString.LastIndexOf(".", lastPoint - 1);
                if (Int32.Parse(inVersionString.Substring(indexBegin + 1, lastPoint - indexBegin - 1)) >= 400)   // Versions 2000 : x.x.xx ou x.xxxx.xx
                {
                    if ((iteration / 20) == 0)
                        inVersionString = inVersionString + " (RTM)";
                    else
                        inVersionString = inVersionString + " (SP" + (iteration / 20).ToString() + ")";


                    // Same test as iteration % 20 == 0. For example, 40 gives remainder 0 and
                    // AccessLevel.Dev, while 45 gives remainder 5 and leaves the level unchanged.
                    int remainder = 0;
                    Math.DivRem(iteration, 20, out remainder);
                    if (remainder == 0)
                        inAccessLevel = AccessLevel.Dev;
                }
                else if (inAccessLevel == AccessLevel.Com)
                    inAccessLevel = AccessLevel.Test;

                var version = new Business.Models.Version() { ProductId = inProductId, Name = inVersionString, AccessLevel = (byte)inAccessLevel, IsHidden = inIsHidden };
                ctx.Versions.Add(version);

                // Up to 10 save attempts, one second apart. Each failure is caught and discarded,
                // so after ten failures the method still returns the version object without
                // throwing, and its Id is not assigned by the database.
                for (int i = 0; i < 10; i++)     // 10 Retry
                {
                    try
                    {
                        ctx.SaveChanges();
                        break;
                    }
                    catch
                    {
                        System.Threading.Thread.Sleep(1000);
                        continue;
                    }
                }

                return version;
            }
        }


        /// <summary>
        /// Linear scan by Id, stopping at the first match. Returns false for an empty list and
        /// throws if versionsList is null.
        /// </summary>
        public static bool IsVersionInList(int versionId, List<Business.Models.Version> versionsList)
        {
            bool isInList = false;

            foreach (var version in versionsList)
            {
                if (version.Id == versionId)
                {
                    isInList = true;
                    break;
                }
            }

            return isInList;
        }


        /// <summary>
        /// The date is formatted with ToShortDateString, so its layout follows the current thread
        /// culture.
        /// </summary>
        private static void SendMailToPatchMaker(string inVersionName, DateTime inDate)
        {
            var messageSubject = "Calendrier TopTrack modifié";

            var messageBody = "Bonjour," + Environment.NewLine
                + "La version " + inVersionName + " est programmée pour le " + inDate.ToShortDateString() + "." + Environment.NewLine + Environment.NewLine
                + "Bonne journée." + Environment.NewLine
                + "TopTrack";

            // Passing null as the first argument to SendEmail, with the address as the only
            // explicit recipient.
            Services.MailService.SendEmail(null, "patchmaker@vendor.example", messageSubject, messageBody, null);
        }

        #endregion



        #region Areas

        /// <summary>
        /// Add an area
        /// </summary>
        /// <param name="area"></param>
        public static void AddArea(Area area)
        {
            using (var ctx = new TopTrackEntities())
            {
                ctx.Areas.Add(area);
                ctx.SaveChanges();
            }
        }


        /// <summary>
        /// Update one row in table for selected area.
        /// </summary>
        /// <param name="area"></param>
        public static void UpdateArea(Area area)
        {
            using (var ctx = new TopTrackEntities())
            {
                ctx.Areas.Attach(area);
                ctx.Entry(area).State = System.Data.Entity.EntityState.Modified;
                ctx.SaveChanges();
            }
        }


        /// <summary>
        /// Delete one row in table for selected area.
        /// </summary>
        /// <param name="id"></param>
        public static void DeleteAreaById(int id)
        {
            using (var ctx = new TopTrackEntities())
            {
                var area = ctx.Areas.FirstOrDefault(a => a.Id == id);

                ctx.Areas.Remove(area);
                ctx.SaveChanges();
            }
        }



        /// <summary>
        /// Get all areas.
        /// Sort by product Id, application name and name by default
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static List<Area> GetAreas(int productId = -1)
        {
            using (var ctx = new TopTrackEntities())
            {
                // Sorts through the Application navigation, which EF turns into a join in SQL. -1
                // again means all products.
                if (productId == -1)
                    return
                        ctx.Areas.OrderBy(a => a.Application.ProductId).ThenBy(a => a.Application.Name).ThenBy(a => a.Name).AsNoTracking().ToList();
                else
                    return
                        ctx.Areas.Where(a => a.Application.ProductId == productId).OrderBy(a => a.Application.Name).ThenBy(a => a.Name).AsNoTracking().ToList();
            }
        }


        /// <summary>
        /// Get all area linked to an application
        /// </summary>
        /// <returns></returns>
        public static List<Area> GetAreasByApplicationId(int id)
        {
            using (var ctx = new TopTrackEntities())
            {
                return ctx.Areas.Where(a => a.ApplicationId == id).OrderBy(a => a.Name).AsNoTracking().ToList();
            }
        }


        /// <summary>
        /// Get area by id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Area GetAreaById(int id)
        {
            using (var ctx = new TopTrackEntities())
            {
                return ctx.Areas.Find(id);
            }
        }

        #endregion


        #region Products

        /// <summary>
        /// Get all products
        /// </summary>
        /// <returns></returns>
        public static List<Product> GetProducts()
        {
            using (var ctx = new TopTrackEntities())
            {
                return ctx.Products.OrderBy(p => p.Name).AsNoTracking().ToList();
            }
        }

        #endregion


        #region Support Domains

        /// <summary>
        /// Get all support domains.
        /// </summary>
        /// <returns></returns>
        public static List<SupportDomain> GetSupportDomains()
        {
            using (var ctx = new TopTrackEntities())
            {
                return ctx.SupportDomains.AsNoTracking().OrderBy(s => s.Name).ToList();
            }
        }

        #endregion

        #region Manager Domains

        /// <summary>
        /// Get all manager domains.
        /// </summary>
        /// <returns></returns>
        public static List<ManagerDomain> GetManagerDomains()
        {
            using (var ctx = new TopTrackEntities())
            {
                return ctx.ManagerDomains.AsNoTracking().OrderBy(m => m.Name).ToList();
            }
        }

        #endregion


        #region Companies

        /// <summary>
        /// Get all companies.
        /// </summary>
        /// <returns></returns>
        public static List<Models.Company> GetCompanies()
        {
            using (var ctx = new TopTrackEntities())
            {
                // Loads every company and then sorts in memory, because AlphanumComparer cannot
                // run in SQL.
                return ctx.Companies.AsNoTracking().AsEnumerable().OrderBy(c => c.Name, new AlphanumComparer()).ToList();
            }
        }


        /// <summary>
        /// Return all companies of a given type
        /// </summary>
        /// <param name="inType">1-Zalrenex, 2-Reseller, 3-Customer</param>
        /// <returns></returns>
        public static List<Models.Company> GetFilteredCompaniesIncludeContacts(byte inType, int inCountryId, int inSellerId)
        {
            using (var ctx = new TopTrackEntities())
            {
                // Each filter is applied only when its argument is greater than 0, so 0 or a
                // negative value means "no filter". Passing 0 for all three returns every company
                // with its contacts.
                var query = ctx.Companies.AsQueryable();

                if(inSellerId > 0)
                    query = query.Where(c => c.SellerId == inSellerId);

                if (inType > 0)
                    query = query.Where(c => c.Type == inType);

                if(inCountryId > 0)
                    query = query.Where(c => c.CountryId == inCountryId);
                
                // Grouped by Type first, then by alphanumeric name within each type.
                return query.Include("Contacts").AsEnumerable().OrderBy(c => c.Type).ThenBy(c => c.Name, new AlphanumComparer()).ToList();
            }
        }


        /// <summary>
        /// Return a given company
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Company GetCompanyById(int? id)
        {
            using (var ctx = new TopTrackEntities())
            {
                return ctx.Companies.Find(id);
            }
        }


        /// <summary>
        /// Return a specified company by a contact id who is included in it.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Company GetCompanyByContactId(int id)
        {
            using (var ctx = new TopTrackEntities())
            {
                // FirstOrDefault returns null for an unknown contact id, and reading .Company on
                // null throws.
                return ctx.Contacts.Include("Company").FirstOrDefault(c => c.Id == id).Company;
            }
        }


        /// <summary>
        /// Collects the ids of companies with Type 1, in whatever order the database returns them.
        /// The result is empty when there are none.
        /// </summary>
        public static List<int> GetAldariaSoftwareCompanyIds()
        {
            using (var ctx = new TopTrackEntities())
            {
                var list = new List<int>();

                var aldariaCompanies = ctx.Companies.Where(c => c.Type == 1).ToList();

                foreach(var aldariaCompany in aldariaCompanies)
                    list.Add(aldariaCompany.Id);

                return list;
            }
        }

        /// <summary>
        /// Return aldaria and reseller companies
        /// </summary>
        /// <returns></returns>
        public static List<Company> GetAldariaAndResellerCompanies()
        {
            using (var ctx = new TopTrackEntities())
            {
                return ctx.Companies.Where(c => c.Type == 1 || c.Type == 2).AsEnumerable().OrderBy(c => c.Name, new AlphanumComparer()).ToList();
            }
        }


        /// <summary>
        /// Return the list of customer companies given a reseller id
        /// </summary>
        /// <param name="inCompanyId"></param>
        /// <returns></returns>
        public static List<Company> GetCustomerCompaniesOfCompany(int inCompanyId)
        {
            using (var ctx = new TopTrackEntities())
            {
                return ctx.Companies.Where(c => c.SellerId == inCompanyId).AsEnumerable().OrderBy(c => c.Name, new AlphanumComparer()).ToList();
            }
        }


        /// <summary>
        /// Return true if the specified company is a Aldaria company
        /// </summary>
        /// <param name="inCompanyId"></param>
        /// <returns></returns>
        public static bool IsAldariaCompany(int inCompanyId)
        {
            // Ids of 0 or less skip the database and return false, as an unknown id does. The same
            // rule applies to the Type 2 and Type 3 checks below.
            if (inCompanyId <= 0)
                return false;

            using (var ctx = new TopTrackEntities())
            {
                var company = ctx.Companies.FirstOrDefault(c => c.Id == inCompanyId);

                if (company == null)
                    return false;

                return company.Type == 1;
            }
        }


        /// <summary>
        /// Return true if the specified company is a reseller company
        /// </summary>
        /// <param name="inCompanyId"></param>
        /// <returns></returns>
        public static bool IsResellerCompany(int inCompanyId)
        {
            if (inCompanyId <= 0)
                return false;

            using (var ctx = new TopTrackEntities())
            {
                var company = ctx.Companies.FirstOrDefault(c => c.Id == inCompanyId);

                if (company == null)
                    return false;

                return company.Type == 2;
            }
        }


        /// <summary>
        /// Return true if the specified company is a customer company
        /// </summary>
        /// <param name="inCompanyId"></param>
        /// <returns></returns>
        public static bool IsCustomerCompany(int inCompanyId)
        {
            if (inCompanyId <= 0)
                return false;

            using (var ctx = new TopTrackEntities())
            {
                var company = ctx.Companies.FirstOrDefault(c => c.Id == inCompanyId);

                if (company == null)
                    return false;

                return company.Type == 3;
            }
        }


        /// <summary>
        /// Add a company
        /// </summary>
        /// <param name="company"></param>
        public static void AddCompany(Company company)
        {
            using (var ctx = new TopTrackEntities())
            {
                ctx.Companies.Add(company);
                ctx.SaveChanges();
            }
        }



        /// <summary>
        /// Update one row in table for selected company.
        /// </summary>
        /// <param name="company"></param>
        public static void UpdateCompany(Company company)
        {
            using (var ctx = new TopTrackEntities())
            {
                ctx.Companies.Attach(company);
                ctx.Entry(company).State = System.Data.Entity.EntityState.Modified;
                ctx.SaveChanges();
            }
        }


        /// <summary>
        /// Delete one row in company table from a given id.
        /// </summary>
        /// <param name="id"></param>
        public static void DeleteCompanyById(int id)
        {
            using (var ctx = new TopTrackEntities())
            {
                var company = ctx.Companies.FirstOrDefault(c => c.Id == id);

                ctx.Companies.Remove(company);
                ctx.SaveChanges();
            }
        }

        #endregion


        #region Countries

        /// <summary>
        /// Add a country
        /// </summary>
        /// <param name="country"></param>
        public static void AddCountry(Country country)
        {
            using (var ctx = new TopTrackEntities())
            {
                ctx.Countries.Add(country);
                ctx.SaveChanges();
            }
        }


        /// <summary>
        /// Update one row in table for selected country.
        /// </summary>
        /// <param name="country"></param>
        public static void UpdateCountry(Country country)
        {
            using (var ctx = new TopTrackEntities())
            {
                ctx.Countries.Attach(country);
                ctx.Entry(country).State = System.Data.Entity.EntityState.Modified;
                ctx.SaveChanges();
            }
        }


        /// <summary>
        /// Delete one row in table for selected country.
        /// </summary>
        /// <param name="id"></param>
        public static void DeleteCountryById(int id)
        {
            using (var ctx = new TopTrackEntities())
            {
                var country = ctx.Countries.FirstOrDefault(c => c.Id == id);

                ctx.Countries.Remove(country);
                ctx.SaveChanges();
            }
        }


        /// <summary>
        /// Get all countries.
        /// </summary>
        /// <returns></returns>
        public static List<Country> GetCountries()
        {
            using (var ctx = new TopTrackEntities())
            {
                return ctx.Countries.AsNoTracking().OrderBy(c => c.Name).ToList();
            }
        }


        /// <summary>
        /// Return a country by id
        /// </summary>
        /// <param name="inCountryId"></param>
        /// <returns></returns>
        public static Models.Country GetCountryById(int inCountryId)
        {
            using (var ctx = new TopTrackEntities())
            {
                return ctx.Countries.Find(inCountryId);
            }
        }

        #endregion


        #region Email

        /// <summary>
        /// Add an email
        /// </summary>
        /// <param name="inEmail"></param>
        public static void AddEmail(Email inEmail)
        {
            using (var ctx = new TopTrackEntities())
            {
                ctx.Emails.Add(inEmail);
                ctx.SaveChanges();
            }
        }


        /// <summary>
        /// Update one row in table for selected email.
        /// </summary>
        /// <param name="inEmail"></param>
        public static void UpdateEmail(Email inEmail)
        {
            using (var ctx = new TopTrackEntities())
            {
                ctx.Emails.Attach(inEmail);
                // Setting the state to Modified writes every column of the e-mail row, so the
                // object must carry all current values.
                ctx.Entry(inEmail).State = System.Data.Entity.EntityState.Modified;
                ctx.SaveChanges();
            }
        }


        /// <summary>
        /// Return all emails not sent yet.
        /// </summary>
        /// <returns></returns>
        public static List<Email> GetUnsentEmails()
        {
            using (var ctx = new TopTrackEntities())
            {
                // Rows are loaded with tracking but the context is disposed on return, so changes
                // to them are saved only through UpdateEmail.
                return ctx.Emails.Where(e => e.Sent == false).ToList();
            }
        }

        #endregion


        #region Contact messages

        /// <summary>
        /// Return all messages for the detail view
        /// </summary>
        /// <param name="inRequestId"></param>
        /// <returns></returns>
        public static List<Business.Models.Message> GetMessages(int inRequestId)
        {
            using (var ctx = new TopTrackEntities())
            {
                return ctx.Messages.Where(m => m.RequestId == inRequestId).Include("Contact").ToList();
            }
        }

        #endregion


        #region Link

        /// <summary>
        /// Return a list of Request Id by any link model
        /// </summary>
        /// <param name="inLinkTargetId"></param>
        /// <param name="inLinkType"></param>
        /// <returns></returns>
        public static List<int> GetRequestIdsByLink(string inLinkTargetId, Business.Models.LinkType inLinkType)
        {
            var requestIds = new List<int>();

            using (var ctx = new TopTrackEntities())
            {
                // The query is enumerated inside the using block. Its ids are copied into the list
                // before the context is disposed, because it could not be read afterwards.
                var links = ctx.Links.Where(l => l.TargetId == inLinkTargetId && l.TargetType == (byte)inLinkType);

                foreach (var link in links)
                    requestIds.Add(link.RequestId);
            }

            return requestIds;
        }

        #endregion

        #region Grid Layout
        /// <summary>
        /// Get all user's grid layouts
        /// </summary>
        /// <param name="contactId"></param>
        /// <returns></returns>
        public static List<GridLayout> GetGridLayouts(int contactId)
        {
            using (var ctx = new TopTrackEntities())
            {
                return ctx.GridLayouts.AsNoTracking().Where(l => l.ContactId == contactId).ToList();
            }
        }
        

        /// <summary>
        /// Add a grid layut
        /// </summary>
        /// <param name="layout"></param>
        public static void AddGridLayout(GridLayout layout)
        {
            using (var ctx = new TopTrackEntities())
            {
                ctx.GridLayouts.Add(layout);
                ctx.SaveChanges();
            }
        }

        /// <summary>
        /// Update a gridlayout
        /// </summary>
        /// <param name="inLayout"></param>
        /// <param name="inLayoutId"></param>
        /// <param name="inRequestFilter"></param>
        public static void UpdateGridLayout(string inLayout, int inLayoutId, string inRequestFilter = "")
        {
            using (var ctx = new TopTrackEntities())
            {
                // The row loaded here is already tracked, so the Attach below changes nothing.
                // Setting it to Modified makes every column update.
                GridLayout layout = ctx.GridLayouts.FirstOrDefault(l => l.Id == inLayoutId);
                // An unknown layout id is silently ignored.
                if (layout != null)
                {
                    layout.Value = inLayout;
                    // The default argument of "" overwrites any stored filters whenever the caller
                    // omits it.
                    layout.RequestFilters = inRequestFilter;
                    ctx.GridLayouts.Attach(layout);
                    ctx.Entry(layout).State = System.Data.Entity.EntityState.Modified;
                    ctx.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Remove a GridLayout by id
        /// </summary>
        /// <param name="layoutId"></param>
        public static void RemoveGridLayoutById(int layoutId)
        {
            using (var ctx = new TopTrackEntities())
            {
                GridLayout layout = ctx.GridLayouts.FirstOrDefault(l => l.Id == layoutId);
                ctx.GridLayouts.Remove(layout);
                ctx.SaveChanges();
            }
        }

        /// <summary>
        /// Get a GridLayout by id
        /// </summary>
        /// <param name="selectedLayoutId"></param>
        /// <returns></returns>
        public static GridLayout GetGridLayoutById(int selectedLayoutId)
        {
            using (var ctx = new TopTrackEntities())
            {
                // Returns null when no layout has this id.
                return ctx.GridLayouts.AsNoTracking().FirstOrDefault(l => l.Id == selectedLayoutId);
            }
        }
        #endregion

    }
}
