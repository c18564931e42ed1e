-- SQL Server schema of the TopTrack database, the tables of the TopTrackEntities model (TopTrack.ssdl).
-- Run it on an empty database (e.g. sqlcmd -S server -d TopTrack -i TopTrack.sql), then point the
-- TopTrackEntities connection string at that database.

CREATE TABLE dbo.Countries (
    [Id] int IDENTITY(1,1) NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    CONSTRAINT PK_Countries PRIMARY KEY (Id)
);
GO
CREATE TABLE dbo.Companies (
    [Id] int IDENTITY(1,1) NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Type] tinyint NOT NULL,
    [CountryId] int NULL,
    [City] nvarchar(max) NULL,
    [Postcode] nvarchar(max) NULL,
    [ErpId] int NULL,
    [SellerId] int NULL,
    [State] nvarchar(max) NULL,
    [Color] int NULL,
    CONSTRAINT PK_Companies PRIMARY KEY (Id)
);
GO
CREATE TABLE dbo.SupportDomains (
    [Id] int IDENTITY(1,1) NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    CONSTRAINT PK_SupportDomains PRIMARY KEY (Id)
);
GO
CREATE TABLE dbo.ManagerDomains (
    [Id] int IDENTITY(1,1) NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    CONSTRAINT PK_ManagerDomains PRIMARY KEY (Id)
);
GO
CREATE TABLE dbo.Products (
    [Id] int IDENTITY(1,1) NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Type] nvarchar(max) NULL,
    CONSTRAINT PK_Products PRIMARY KEY (Id)
);
GO
CREATE TABLE dbo.Applications (
    [Id] int IDENTITY(1,1) NOT NULL,
    [ProductId] int NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [SupportDomainId] int NOT NULL,
    [ManagerDomainId] int NOT NULL,
    [DevelopmentName] nvarchar(max) NULL,
    CONSTRAINT PK_Applications PRIMARY KEY (Id)
);
GO
CREATE TABLE dbo.Areas (
    [Id] int IDENTITY(1,1) NOT NULL,
    [ApplicationId] int NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [DevelopmentName] nvarchar(max) NULL,
    CONSTRAINT PK_Areas PRIMARY KEY (Id)
);
GO
CREATE TABLE dbo.Versions (
    [Id] int IDENTITY(1,1) NOT NULL,
    [ProductId] int NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [AccessLevel] tinyint NOT NULL,
    [Date] datetime NULL,
    [IsVirtual] bit NOT NULL,
    [IsHidden] bit NOT NULL,
    CONSTRAINT PK_Versions PRIMARY KEY (Id)
);
GO
CREATE TABLE dbo.GridLayouts (
    [Id] int IDENTITY(1,1) NOT NULL,
    [ContactId] int NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Value] nvarchar(max) NULL,
    [RequestFilters] nvarchar(max) NULL,
    CONSTRAINT PK_GridLayouts PRIMARY KEY (Id)
);
GO
CREATE TABLE dbo.Contacts (
    [Id] int IDENTITY(1,1) NOT NULL,
    [CompanyId] int NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Email] nvarchar(max) NULL,
    [Disabled] bit NOT NULL,
    [AccessLevel] tinyint NOT NULL,
    [PhoneNumber] nvarchar(max) NULL,
    [WantsNotification] bit NOT NULL,
    [SelectedInterlocutorId] int NULL,
    [SelectedType] tinyint NULL,
    [SelectedProductId] int NULL,
    [SelectedApplicationId] int NULL,
    [SelectedAreaId] int NULL,
    [SelectedSellerCompanyId] int NULL,
    [SelectedSellerContactId] int NULL,
    [SelectedCustomerCompanyId] int NULL,
    [SelectedCustomerContactId] int NULL,
    [SupportDomainId] int NULL,
    [ManagerDomainId] int NULL,
    [Language] tinyint NOT NULL,
    [SelectedFilter] nvarchar(max) NULL,
    [ContactsSelectedType] tinyint NULL,
    [ContactsSelectedCountryId] int NULL,
    [ContactsSelectedCompanyId] int NULL,
    [CompaniesSelectedType] tinyint NULL,
    [CompaniesSelectedCountryId] int NULL,
    [CompaniesSelectedSellerId] int NULL,
    [ApplicationsSelectedProductId] int NULL,
    [AreasSelectedProductId] int NULL,
    [AreasSelectedApplicationId] int NULL,
    [VersionsSelectedProductId] int NULL,
    [CalendarSelectedProductId] int NULL,
    [AttachmentsPath] nvarchar(max) NULL,
    [SelectedResolvedInVersion] int NULL,
    [SelectedMaxPriority] int NULL,
    [AutomationSupport] datetime NULL,
    [AdsSupport] datetime NULL,
    [ColorByCompany] bit NOT NULL,
    [SelectedLayoutId] int NULL,
    [SelectedApplicationIds] nvarchar(max) NULL,
    [SelectedStates] nvarchar(max) NULL,
    CONSTRAINT PK_Contacts PRIMARY KEY (Id)
);
GO
CREATE TABLE dbo.AspNetRoles (
    [Id] nvarchar(128) NOT NULL,
    [Name] nvarchar(256) NOT NULL,
    CONSTRAINT PK_AspNetRoles PRIMARY KEY (Id)
);
GO
CREATE TABLE dbo.AspNetUsers (
    [Id] nvarchar(128) NOT NULL,
    [UserName] nvarchar(256) NOT NULL,
    [ContactId] int NULL,
    [Discriminator] nvarchar(128) NOT NULL,
    CONSTRAINT PK_AspNetUsers PRIMARY KEY (Id)
);
GO
CREATE TABLE dbo.AspNetUserRoles (
    UserId nvarchar(128) NOT NULL,
    RoleId nvarchar(128) NOT NULL,
    CONSTRAINT PK_AspNetUserRoles PRIMARY KEY (UserId, RoleId)
);
GO
CREATE TABLE dbo.Requests (
    [Id] int IDENTITY(1,1) NOT NULL,
    [State] tinyint NOT NULL,
    [Title] nvarchar(100) NOT NULL,
    [ApplicationId] int NOT NULL,
    [AreaId] int NULL,
    [VersionId] int NOT NULL,
    [Reference] nvarchar(max) NULL,
    [Type] tinyint NOT NULL,
    [Severity] tinyint NOT NULL,
    [Description] nvarchar(max) NULL,
    [ResolutionType] tinyint NULL,
    [Resolution] nvarchar(max) NULL,
    [CreatedById] int NOT NULL,
    [CreatedDate] datetime NOT NULL,
    [SubmittedById] int NULL,
    [SubmittedDate] datetime NULL,
    [CheckedById] int NULL,
    [CheckedDate] datetime NULL,
    [CheckedType] tinyint NULL,
    [CheckedSeverity] tinyint NULL,
    [ResolvedById] int NULL,
    [ResolvedDate] datetime NULL,
    [ResolvedVersionId] int NULL,
    [AlsoResolvedInVersionId] int NULL,
    [ClosedById] int NULL,
    [ClosedDate] datetime NULL,
    [Priority] int NULL,
    [InterlocutorId] int NULL,
    [SellerContactId] int NULL,
    [SellerCompanyId] int NOT NULL,
    [CustomerCompanyId] int NULL,
    [CustomerContactId] int NULL,
    [Workaround] nvarchar(max) NULL,
    [SupportContactId] int NULL,
    [CheckedPriority] int NULL,
    [ModifiedById] int NOT NULL,
    [ModifiedDate] datetime NOT NULL,
    [Category] nvarchar(max) NULL,
    [ResellerNotes] nvarchar(max) NULL,
    [SupportComment] nvarchar(max) NULL,
    [ManagerComment] nvarchar(max) NULL,
    [DeveloperComment] nvarchar(max) NULL,
    [DeveloperContactId] int NULL,
    [EstimatedHours] int NULL,
    [SupportMinutes] int NULL,
    [AskEstimateDate] datetime NULL,
    [Iteration] nvarchar(max) NULL,
    [Tags] nvarchar(max) NULL,
    [CheckedSubPriority] int NULL,
    CONSTRAINT PK_Requests PRIMARY KEY (Id)
);
GO
CREATE TABLE dbo.Links (
    [Id] int IDENTITY(1,1) NOT NULL,
    [RequestId] int NOT NULL,
    [TargetType] tinyint NOT NULL,
    [TargetId] nvarchar(max) NOT NULL,
    CONSTRAINT PK_Links PRIMARY KEY (Id)
);
GO
CREATE TABLE dbo.Messages (
    [Id] int IDENTITY(1,1) NOT NULL,
    [RequestId] int NOT NULL,
    [ContactId] int NOT NULL,
    [Date] datetime NOT NULL,
    [Text] nvarchar(max) NULL,
    [HasUserMessage] bit NOT NULL,
    [Read] bit NOT NULL,
    [IsPrivate] bit NOT NULL,
    CONSTRAINT PK_Messages PRIMARY KEY (Id)
);
GO
CREATE TABLE dbo.Attachments (
    [Id] int IDENTITY(1,1) NOT NULL,
    [RequestId] int NOT NULL,
    [ContactId] int NOT NULL,
    [Path] nvarchar(max) NOT NULL,
    [Date] datetime NULL,
    [UserId] nvarchar(128) NULL,
    CONSTRAINT PK_Attachments PRIMARY KEY (Id)
);
GO
CREATE TABLE dbo.Emails (
    [Id] int IDENTITY(1,1) NOT NULL,
    [RequestId] int NULL,
    [RecipientId] int NULL,
    [RecipientAdress] nvarchar(max) NULL,
    [Sent] bit NOT NULL,
    [Subject] nvarchar(max) NULL,
    [Body] nvarchar(max) NULL,
    CONSTRAINT PK_Emails PRIMARY KEY (Id)
);
GO

ALTER TABLE dbo.Applications ADD CONSTRAINT FK_Applications_ProductId FOREIGN KEY (ProductId) REFERENCES dbo.Products (Id);
ALTER TABLE dbo.Applications ADD CONSTRAINT FK_Applications_SupportDomainId FOREIGN KEY (SupportDomainId) REFERENCES dbo.SupportDomains (Id);
ALTER TABLE dbo.Applications ADD CONSTRAINT FK_Applications_ManagerDomainId FOREIGN KEY (ManagerDomainId) REFERENCES dbo.ManagerDomains (Id);
ALTER TABLE dbo.Areas ADD CONSTRAINT FK_Areas_ApplicationId FOREIGN KEY (ApplicationId) REFERENCES dbo.Applications (Id);
ALTER TABLE dbo.AspNetUsers ADD CONSTRAINT FK_AspNetUsers_ContactId FOREIGN KEY (ContactId) REFERENCES dbo.Contacts (Id);
ALTER TABLE dbo.Attachments ADD CONSTRAINT FK_Attachments_RequestId FOREIGN KEY (RequestId) REFERENCES dbo.Requests (Id);
ALTER TABLE dbo.Companies ADD CONSTRAINT FK_Companies_CountryId FOREIGN KEY (CountryId) REFERENCES dbo.Countries (Id);
ALTER TABLE dbo.Contacts ADD CONSTRAINT FK_Contacts_CompanyId FOREIGN KEY (CompanyId) REFERENCES dbo.Companies (Id);
ALTER TABLE dbo.Contacts ADD CONSTRAINT FK_Contacts_SelectedLayoutId FOREIGN KEY (SelectedLayoutId) REFERENCES dbo.GridLayouts (Id);
ALTER TABLE dbo.Emails ADD CONSTRAINT FK_Emails_RecipientId FOREIGN KEY (RecipientId) REFERENCES dbo.Contacts (Id);
ALTER TABLE dbo.Emails ADD CONSTRAINT FK_Emails_RequestId FOREIGN KEY (RequestId) REFERENCES dbo.Requests (Id);
ALTER TABLE dbo.GridLayouts ADD CONSTRAINT FK_GridLayouts_ContactId FOREIGN KEY (ContactId) REFERENCES dbo.Contacts (Id);
ALTER TABLE dbo.Links ADD CONSTRAINT FK_Links_RequestId FOREIGN KEY (RequestId) REFERENCES dbo.Requests (Id);
ALTER TABLE dbo.Messages ADD CONSTRAINT FK_Messages_ContactId FOREIGN KEY (ContactId) REFERENCES dbo.Contacts (Id);
ALTER TABLE dbo.Messages ADD CONSTRAINT FK_Messages_RequestId FOREIGN KEY (RequestId) REFERENCES dbo.Requests (Id);
ALTER TABLE dbo.Versions ADD CONSTRAINT FK_Versions_ProductId FOREIGN KEY (ProductId) REFERENCES dbo.Products (Id);
ALTER TABLE dbo.Requests ADD CONSTRAINT FK_Requests_ApplicationId FOREIGN KEY (ApplicationId) REFERENCES dbo.Applications (Id);
ALTER TABLE dbo.Requests ADD CONSTRAINT FK_Requests_AreaId FOREIGN KEY (AreaId) REFERENCES dbo.Areas (Id);
ALTER TABLE dbo.Requests ADD CONSTRAINT FK_Requests_VersionId FOREIGN KEY (VersionId) REFERENCES dbo.Versions (Id);
ALTER TABLE dbo.Requests ADD CONSTRAINT FK_Requests_CreatedById FOREIGN KEY (CreatedById) REFERENCES dbo.Contacts (Id);
ALTER TABLE dbo.Requests ADD CONSTRAINT FK_Requests_SubmittedById FOREIGN KEY (SubmittedById) REFERENCES dbo.Contacts (Id);
ALTER TABLE dbo.Requests ADD CONSTRAINT FK_Requests_CheckedById FOREIGN KEY (CheckedById) REFERENCES dbo.Contacts (Id);
ALTER TABLE dbo.Requests ADD CONSTRAINT FK_Requests_ResolvedById FOREIGN KEY (ResolvedById) REFERENCES dbo.Contacts (Id);
ALTER TABLE dbo.Requests ADD CONSTRAINT FK_Requests_ClosedById FOREIGN KEY (ClosedById) REFERENCES dbo.Contacts (Id);
ALTER TABLE dbo.Requests ADD CONSTRAINT FK_Requests_InterlocutorId FOREIGN KEY (InterlocutorId) REFERENCES dbo.Contacts (Id);
ALTER TABLE dbo.Requests ADD CONSTRAINT FK_Requests_CustomerCompanyId FOREIGN KEY (CustomerCompanyId) REFERENCES dbo.Companies (Id);
ALTER TABLE dbo.Requests ADD CONSTRAINT FK_Requests_SellerCompanyId FOREIGN KEY (SellerCompanyId) REFERENCES dbo.Companies (Id);
ALTER TABLE dbo.Requests ADD CONSTRAINT FK_Requests_CustomerContactId FOREIGN KEY (CustomerContactId) REFERENCES dbo.Contacts (Id);
ALTER TABLE dbo.Requests ADD CONSTRAINT FK_Requests_SellerContactId FOREIGN KEY (SellerContactId) REFERENCES dbo.Contacts (Id);
ALTER TABLE dbo.Requests ADD CONSTRAINT FK_Requests_SupportContactId FOREIGN KEY (SupportContactId) REFERENCES dbo.Contacts (Id);
ALTER TABLE dbo.Requests ADD CONSTRAINT FK_Requests_ModifiedById FOREIGN KEY (ModifiedById) REFERENCES dbo.Contacts (Id);
ALTER TABLE dbo.Requests ADD CONSTRAINT FK_Requests_DeveloperContactId FOREIGN KEY (DeveloperContactId) REFERENCES dbo.Contacts (Id);
ALTER TABLE dbo.Requests ADD CONSTRAINT FK_Requests_ResolvedVersionId FOREIGN KEY (ResolvedVersionId) REFERENCES dbo.Versions (Id);
ALTER TABLE dbo.Requests ADD CONSTRAINT FK_Requests_AlsoResolvedInVersionId FOREIGN KEY (AlsoResolvedInVersionId) REFERENCES dbo.Versions (Id);
ALTER TABLE dbo.Companies ADD CONSTRAINT FK_Companies_SellerId FOREIGN KEY (SellerId) REFERENCES dbo.Companies (Id);
ALTER TABLE dbo.AspNetUserRoles ADD CONSTRAINT FK_AspNetUserRoles_UserId FOREIGN KEY (UserId) REFERENCES dbo.AspNetUsers (Id) ON DELETE CASCADE;
ALTER TABLE dbo.AspNetUserRoles ADD CONSTRAINT FK_AspNetUserRoles_RoleId FOREIGN KEY (RoleId) REFERENCES dbo.AspNetRoles (Id) ON DELETE CASCADE;
ALTER TABLE dbo.Attachments ADD CONSTRAINT FK_Attachments_UserId FOREIGN KEY (UserId) REFERENCES dbo.AspNetUsers (Id);
GO
INSERT INTO dbo.AspNetRoles (Id, Name) VALUES ('1', 'Admin'), ('2', 'Support'), ('3', 'Manager'), ('4', 'Developer');
GO
