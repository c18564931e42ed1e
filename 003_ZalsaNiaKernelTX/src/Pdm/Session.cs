/*
 * Holds process-wide PDM session data and its startup step. Start, which only code in the same
 * assembly can call, adds localized display texts for three template groups and three
 * configuration groups under the public key constants. It then registers the current configuration
 * manager with the PDM resource manager store, installs a session id provider for binary
 * serialization and starts the globalization session. End does nothing. The class also exposes two
 * prebuilt identifiers, a settable delegate slot and a prebuilt table from library names to PDM
 * object ids, all static and shared by every caller.
 */
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>
	/// Being static, the class has no instances, and its readonly fields are created once, when the
	/// type is initialized. Readonly fixes only the field references, so ZalsaNiaLibraries keeps
	/// its entries changeable through Add, Remove and the indexer. Its indexer throws
	/// KeyNotFoundException for a name with no entry, while TryGetValue returns false instead. A
	/// repeated key in that table's initializer would throw ArgumentException during type
	/// initialization, which reaches callers as TypeInitializationException.
	/// SearchParameterizedPropertyDefinitionMethod stays null until something assigns it, so
	/// invoking it before then throws NullReferenceException.
	/// </summary>
	public static class Session
	{
		/// <summary>
		/// Created once during type initialization from its two strings and shared by every reader.
		/// The field cannot be reassigned afterwards.
		/// </summary>
		public static readonly Gun SearchStandardsId = new Gun("$ZalsaNia.Cad.Design.UI.Search.StandardSearch", "SearchStandards");
		/// <summary>
		/// Same pattern as SearchStandardsId: one instance built from two fixed strings at type
		/// initialization, with a reference that cannot be reassigned.
		/// </summary>
		public static readonly Gun ZalsaNiaWorkManagerLibraryProjectId = new Gun("$ZalsaNia.WorkManager.DB", "WorkManagerLibrary");

		/// <summary>
		/// This string represent my templates when<br/>
		/// calling <see cref="ZalsaNia.Kernel.SX.Globalization.Dictionary.GetString(string)"/> or any other overload.
		/// </summary>
		public const string MyProjectTemplatesString = "$ZalsaNia.Kernel.TX.Pdm.MyTemplates";

		/// <summary>
		/// This string represent company templates when<br/>
		/// calling <see cref="ZalsaNia.Kernel.SX.Globalization.Dictionary.GetString(string)"/> or any other overload.
		/// </summary>
		public const string CompanyProjectTemplatesString = "$ZalsaNia.Kernel.TX.Pdm.CompanyTemplates";

		/// <summary>
		/// This string represent standard templates when<br/>
		/// calling <see cref="ZalsaNia.Kernel.SX.Globalization.Dictionary.GetString(string)"/> or any other overload.
		/// </summary>
		public const string StandardProjectTemplatesString = "$ZalsaNia.Kernel.TX.Pdm.StandardTemplates";

		/// <summary>
		/// This string represent my configurations when<br/>
		/// calling <see cref="ZalsaNia.Kernel.SX.Globalization.Dictionary.GetString(string)"/> or any other overload.
		/// </summary>
		public const string MyConfigurationsString = "$ZalsaNia.Kernel.TX.Pdm.MyConfigurations";

		/// <summary>
		/// This string represent company configurations when<br/>
		/// calling <see cref="ZalsaNia.Kernel.SX.Globalization.Dictionary.GetString(string)"/> or any other overload.
		/// </summary>
		public const string CompanyConfigurationsString = "$ZalsaNia.Kernel.TX.Pdm.CompanyConfigurations";

		/// <summary>
		/// This string represent standard configurations when<br/>
		/// calling <see cref="ZalsaNia.Kernel.SX.Globalization.Dictionary.GetString(string)"/> or any other overload.
		/// </summary>
		public const string StandardConfigurationsString = "$ZalsaNia.Kernel.TX.Pdm.StandardConfigurations";

		/// <summary>
		/// ParameterizedPropertyDefinition delegate
		/// </summary>
		public delegate UniversalPropertyDefinition ParameterizedTextDelegate(string inName);

		/// <summary>
		/// ParameterizedPropertyDefinition delegate
		/// </summary>
		public static ParameterizedTextDelegate SearchParameterizedPropertyDefinitionMethod;

		// Startup
		internal static void Start()
		{
			// Each key is one of the public constants above, and each value is the text
			// Resources.Manager gives for the English name passed in, so this call is where a key
			// is paired with its display text. The constants are compile-time values copied into
			// every assembly that references them. Changing one means rebuilding those callers, or
			// their lookups will still use the old key while Start registers the new one.
			Dictionary.Add(MyProjectTemplatesString, Resources.Manager.GetString("My Templates"));
			Dictionary.Add(CompanyProjectTemplatesString, Resources.Manager.GetString("Company Templates"));
			Dictionary.Add(StandardProjectTemplatesString, Resources.Manager.GetString("Standard Templates"));

			// The configuration groups follow the same key-to-text pairing as the template groups,
			// with one Add per group and three in all. Together with the lines above, that makes
			// six entries.
			Dictionary.Add(MyConfigurationsString, Resources.Manager.GetString("My Configurations"));
			Dictionary.Add(CompanyConfigurationsString, Resources.Manager.GetString("Company Configurations"));
			Dictionary.Add(StandardConfigurationsString, Resources.Manager.GetString("Standard Configurations"));

			// ConfigurationManager.Current is read at this moment, so the store receives whatever
			// instance is current when Start runs, and later changes to Current are not passed
			// along by this call. The full namespace makes the reference independent of the using
			// directives at the top.
			PdmResourceManagerStore.AddResourceManager(ZalsaNia.Kernel.TX.Pdm.ConfigurationManager.Current);

			// The lambda is stored, not run, so CurrentPdmClient is read each time the writer asks
			// for a session id, not once at startup. Trace: with a current client whose SessionId
			// is S, the provider returns S. With no current client, the ?. operator yields null
			// and ?? replaces it with SessionId.Empty, so the provider does not throw when no
			// client is set. Assigning replaces any provider set before, and a later change of
			// current client is picked up on the next call.
			SerializationBinaryWriter.SessionIdProviderDelegate = () => PdmClientStore.CurrentPdmClient?.SessionId ?? SessionId.Empty;

			// Fully qualified because a bare Session.Start() inside this class would bind to this
			// very method and call itself without end. The globalization Session is a different
			// class in the Pdm.Globalization namespace. It runs after the texts, the resource
			// manager and the serialization provider above are in place.
			ZalsaNia.Kernel.TX.Pdm.Globalization.Session.Start();
		}

		// Shutdown
		internal static void End()
		{ }
		
		/// <summary>
		/// ZalsaNiaLibraries
		/// </summary>
		public static readonly System.Collections.Generic.Dictionary<ZalsaNiaLibraryName, PdmObjectId> ZalsaNiaLibraries = new System.Collections.Generic.Dictionary<ZalsaNiaLibraryName, PdmObjectId>()
		{
			{ ZalsaNiaLibraryName.ArtifoLibrary                  , new PdmObjectId("11_0f08a406-a53c-432e-9d4a-db79d31a7747&393217_169563") },
			{ ZalsaNiaLibraryName.ArtifoLibrary_0                , new PdmObjectId("11_0f08a406-a53c-432e-9d4a-db79d31a7747&393217_169564") },
			{ ZalsaNiaLibraryName.DrawingAnnotatedPointLibrary   , new PdmObjectId("11_6a3bf5c3-631c-47a7-b281-ea0d9b6d7875&393217_51541") },
			{ ZalsaNiaLibraryName.DrawingAnnotatedSegmentLibrary , new PdmObjectId("11_6a3bf5c3-631c-47a7-b281-ea0d9b6d7875&393217_51536") },
			{ ZalsaNiaLibraryName.DrawingViewLibrary             , new PdmObjectId("11_2f298aa1-769a-401a-b3da-14808d24925f&6_207589") },
			{ ZalsaNiaLibraryName.RawBarLibrary                  , new PdmObjectId("11_f7853f15-07f1-4d6b-b397-d05ccabd6713&6_208103") },
			{ ZalsaNiaLibraryName.RawMoldLibrary                 , new PdmObjectId("11_f7853f15-07f1-4d6b-b397-d05ccabd6713&6_208104") },
			{ ZalsaNiaLibraryName.RawPipeLibrary                 , new PdmObjectId("11_f7853f15-07f1-4d6b-b397-d05ccabd6713&6_208605") },
			{ ZalsaNiaLibraryName.RawPlateLibrary                , new PdmObjectId("11_f7853f15-07f1-4d6b-b397-d05ccabd6713&6_208606") },
			{ ZalsaNiaLibraryName.RawProfileLibrary              , new PdmObjectId("11_a08c49e6-a353-4576-a701-2ad5e589cc9a&458753_5516") },
			{ ZalsaNiaLibraryName.RawRodLibrary                  , new PdmObjectId("11_a08c49e6-a353-4576-a701-2ad5e589cc9a&458753_5515") },
			{ ZalsaNiaLibraryName.RawSectionLibrary              , new PdmObjectId("11_a08c49e6-a353-4576-a701-2ad5e589cc9a&458753_25023") },
			{ ZalsaNiaLibraryName.RawSheetLibrary                , new PdmObjectId("11_a08c49e6-a353-4576-a701-2ad5e589cc9a&458753_25025") },
			{ ZalsaNiaLibraryName.RawTubeLibrary                 , new PdmObjectId("11_f7853f15-07f1-4d6b-b397-d05ccabd6713&2_18022") },
			{ ZalsaNiaLibraryName.SurfaceTransferLibrary         , new PdmObjectId("11_bb1bc080-36b1-4b2c-a8be-438d6087f9b5&6_5004") },
			{ ZalsaNiaLibraryName.SwitchboardLibrary             , new PdmObjectId("11_6bf6d0ca-7fe3-47b5-91de-d49b7922df93&524289_6516") },
			{ ZalsaNiaLibraryName.Window2DLibrary                , new PdmObjectId("11_1661b809-c3f0-4c18-84f6-16feec11ad18&6_501") },
			{ ZalsaNiaLibraryName.WindowColumnDetailLibrary      , new PdmObjectId("11_6a3bf5c3-631c-47a7-b281-ea0d9b6d7875&393217_60200") },
			{ ZalsaNiaLibraryName.WindowDetailLibrary            , new PdmObjectId("11_0f08a406-a53c-432e-9d4a-db79d31a7747&393217_170070") },
			{ ZalsaNiaLibraryName.ProductDocumentationLibrary    , new PdmObjectId("11_5ef1fae8-449b-4253-9a2f-3fa308c838c8&6_1001") },
			{ ZalsaNiaLibraryName.BlumComponentsLibrary          , new PdmObjectId("11_$ZalsaNia.Cad.Wood.DB.Interop.Blum&BlumComponentsLibrary") },
			{ ZalsaNiaLibraryName.WindowCharacteristicsLibrary   , new PdmObjectId("11_c5b91e64-f200-42b0-bcb7-5a6d79af0e19&6_1501") },
			{ ZalsaNiaLibraryName.DrawingSketchPointLibrary      , new PdmObjectId("11_6a3bf5c3-631c-47a7-b281-ea0d9b6d7875&393217_84832") },
			{ ZalsaNiaLibraryName.MfgWindowLibrary               , new PdmObjectId("11_db908b4f-ef66-42a1-90c0-e22f70a4754b&6_11505") },
			{ ZalsaNiaLibraryName.DrawingDimensionLibrary        , new PdmObjectId("11_6a3bf5c3-631c-47a7-b281-ea0d9b6d7875&393217_50534") },
			{ ZalsaNiaLibraryName.BodyDetailLibrary              , new PdmObjectId("11_ef891b62-3a8e-43da-a371-0afb7dced494&65537_15137") },
			{ ZalsaNiaLibraryName.ADCTypeLibrary                 , new PdmObjectId("11_1069ce93-60dc-4c06-92ca-79fbbd2ce7e5&4_1") },
			{ ZalsaNiaLibraryName.EDCTypeLibrary                 , new PdmObjectId("11_d9852c51-4c7a-4c8f-862e-0fea8e97c986&2_1") },
			{ ZalsaNiaLibraryName.PSCTypeLibrary                 , new PdmObjectId("11_aa951a36-cf18-4489-adda-4e6d5a4ec295&3_1") },
			{ ZalsaNiaLibraryName.RDCTypeLibrary                 , new PdmObjectId("11_c49ee799-a215-4557-8e79-04b9a799c658&3_1004") },
			{ ZalsaNiaLibraryName.SDCTypeLibrary                 , new PdmObjectId("11_e56296e4-2ade-4531-b173-a00a546ca6f9&2_1") },
			{ ZalsaNiaLibraryName.DrawingSketchSegmentLibrary    , new PdmObjectId("11_6a3bf5c3-631c-47a7-b281-ea0d9b6d7875&393217_84833") },
			{ ZalsaNiaLibraryName.FlexBarLibrary                 , new PdmObjectId("11_9a853b31-91a3-4f21-8b69-d41096477dfc&65537_12054") },
			{ ZalsaNiaLibraryName.DrawingTemplateLibrary         , new PdmObjectId("11_6a3bf5c3-631c-47a7-b281-ea0d9b6d7875&393217_54054") },
			{ ZalsaNiaLibraryName.ArtifoLibrary_1                , new PdmObjectId("11_0f08a406-a53c-432e-9d4a-db79d31a7747&393217_170067") },
			{ ZalsaNiaLibraryName.FMProductionLibrary            , new PdmObjectId("11_e43abc07-c618-4271-a6dd-490474d097a8&7_76535") },
			{ ZalsaNiaLibraryName.MfgMoldingLibrary              , new PdmObjectId("11_c2d768a1-919a-4c9a-aaee-b88636d7891e&196609_87078") },
			{ ZalsaNiaLibraryName.MfgElectrodeLibrary            , new PdmObjectId("11_1eb70073-26a3-44c1-a86f-ff835bf8d1c1&196609_151592") },
			{ ZalsaNiaLibraryName.WindowExtrusionLibrary         , new PdmObjectId("11_6a9d5292-844d-4691-8cb2-139b1f27cfbf&786433_11006") },
			{ ZalsaNiaLibraryName.SurfaceFullLibrary             , new PdmObjectId("11_bb1bc080-36b1-4b2c-a8be-438d6087f9b5&6_5005") },
			{ ZalsaNiaLibraryName.Window3DProfileLibrary         , new PdmObjectId("11_a08c49e6-a353-4576-a701-2ad5e589cc9a&458753_34024") },
			{ ZalsaNiaLibraryName.IntegratedWindowLibrary        , new PdmObjectId("11_e81b3c1f-35cb-488a-ac1e-820ac6289378&458753_46026") },
			{ ZalsaNiaLibraryName.DrawingSketchAnnotatedPointLibrary, new PdmObjectId("11_6a3bf5c3-631c-47a7-b281-ea0d9b6d7875&393217_84834") },
			{ ZalsaNiaLibraryName.TS_AccessoryTypeLibrary        , new PdmObjectId("11_dccc34b3-43d3-4573-b042-606cffbd08e4&17_1006") },
			{ ZalsaNiaLibraryName.DrawingAnnotatedLibrary        , new PdmObjectId("11_a08c49e6-a353-4576-a701-2ad5e589cc9a&131073_25017") },
			{ ZalsaNiaLibraryName.StyleFeatureLibrary            , new PdmObjectId("11_5381115e-b202-4e20-8d51-91d5c4b0a3c2&393217_187574") },
			{ ZalsaNiaLibraryName.DrawingNoteLibrary             , new PdmObjectId("11_48f5b8f7-3577-47a0-8f45-fdea8ee3eb06&131073_1013") },
			{ ZalsaNiaLibraryName.MaterialLibrary                , new PdmObjectId("11_db8f4105-fbcd-4a2b-8156-3ce35cabbe4c&6_501") },
			{ ZalsaNiaLibraryName.OpeningLibrary                 , new PdmObjectId("11_19f1d33b-3253-44c4-8d6e-d6c6fcba2561&393217_191579") },
			{ ZalsaNiaLibraryName.DrawingHatchLibrary            , new PdmObjectId("11_dccc34b3-43d3-4573-b042-606cffbd08e4&6_223111") },
			{ ZalsaNiaLibraryName.OpeningMaterialLibrary         , new PdmObjectId("11_19f1d33b-3253-44c4-8d6e-d6c6fcba2561&393217_191580") },
			{ ZalsaNiaLibraryName.OpeningOperationLibrary        , new PdmObjectId("11_19f1d33b-3253-44c4-8d6e-d6c6fcba2561&393217_191581") },
			{ ZalsaNiaLibraryName.OpeningPositionLibrary         , new PdmObjectId("11_19f1d33b-3253-44c4-8d6e-d6c6fcba2561&393217_191584") },
			{ ZalsaNiaLibraryName.OpeningProfileLibrary          , new PdmObjectId("11_19f1d33b-3253-44c4-8d6e-d6c6fcba2561&393217_191582") },
			{ ZalsaNiaLibraryName.OpeningTypeLibrary             , new PdmObjectId("11_19f1d33b-3253-44c4-8d6e-d6c6fcba2561&393217_191583") },
			{ ZalsaNiaLibraryName.EquipmentLibrary               , new PdmObjectId("11_0f08a406-a53c-432e-9d4a-db79d31a7747&786433_11007") },
			{ ZalsaNiaLibraryName.DrawingAnnotatedCoordinateLibrary, new PdmObjectId("11_0f08a406-a53c-432e-9d4a-db79d31a7747&393217_174572") },
			{ ZalsaNiaLibraryName.BuildingLibraryFloor1          , new PdmObjectId("11_5b539ac9-628f-44fd-a9dd-928a896c6741&65537_146044") },
			{ ZalsaNiaLibraryName.BuildingLibraryFloor2          , new PdmObjectId("11_5b539ac9-628f-44fd-a9dd-928a896c6741&65537_149046") },
			{ ZalsaNiaLibraryName.DrawingNoteLibrary_0           , new PdmObjectId("11_79a94aa1-c547-4811-ab0f-57f623cde11f&458753_1013") },
			{ ZalsaNiaLibraryName.ArtifoLibrary_2                , new PdmObjectId("11_0f08a406-a53c-432e-9d4a-db79d31a7747&393217_170068") },
			{ ZalsaNiaLibraryName.CarFullLibrary                 , new PdmObjectId("11_3ea32eae-b5d2-4d45-a0ba-f0ee59ee7e5f&6_224116") },
			{ ZalsaNiaLibraryName.ArtifoLibrary_3                , new PdmObjectId("11_0f08a406-a53c-432e-9d4a-db79d31a7747&786433_13008") },
			{ ZalsaNiaLibraryName.ArtifoLibrary_4                , new PdmObjectId("11_0f08a406-a53c-432e-9d4a-db79d31a7747&786433_11507") },
			{ ZalsaNiaLibraryName.SurfaceRepairLibrary           , new PdmObjectId("11_bb1bc080-36b1-4b2c-a8be-438d6087f9b5&6_5006") },
			{ ZalsaNiaLibraryName.SurfaceBlendLibrary            , new PdmObjectId("11_8fbe7119-9558-4947-8ff4-bb5df2fbb84e&786433_16008") },
			{ ZalsaNiaLibraryName.VentilationDuctLibraryFrench   , new PdmObjectId("11_ec439f6b-111d-4721-bf4d-81251317f992&65537_2524") },
			{ ZalsaNiaLibraryName.BuildingLibraryFloorWall1      , new PdmObjectId("11_336a205c-7189-489d-9f68-13d30784d228&65537_511") },
			{ ZalsaNiaLibraryName.FlexBarLibrary_0               , new PdmObjectId("11_9a853b31-91a3-4f21-8b69-d41096477dfc&65537_12055") },
			{ ZalsaNiaLibraryName.DMU_ViewLibrary                , new PdmObjectId("11_5ee610a4-4d82-409e-9327-566e306df0c8&2_2") },
			{ ZalsaNiaLibraryName.FlexBarLibrary_1               , new PdmObjectId("11_9a853b31-91a3-4f21-8b69-d41096477dfc&65537_32684") },
			{ ZalsaNiaLibraryName.FlexBarLibrary_2               , new PdmObjectId("11_9a853b31-91a3-4f21-8b69-d41096477dfc&65537_12053") },
			{ ZalsaNiaLibraryName.BuildingLibraryFloorSlab1Wall1 , new PdmObjectId("11_4935c34b-4066-4424-8d42-ca867a3c413f&65537_513") },
			{ ZalsaNiaLibraryName.BuildingLibraryFloorSlab1Wall2 , new PdmObjectId("11_4935c34b-4066-4424-8d42-ca867a3c413f&65537_514") },
			{ ZalsaNiaLibraryName.FlexBarLibrary_3               , new PdmObjectId("11_9a853b31-91a3-4f21-8b69-d41096477dfc&65537_12056") },
			{ ZalsaNiaLibraryName.DrawingAnnotatedRopeLibrary    , new PdmObjectId("11_1c636e7a-75ac-427e-bd32-faeb64d17c01&1_5517") },
			{ ZalsaNiaLibraryName.ArtifoLibrary_5                , new PdmObjectId("11_0f08a406-a53c-432e-9d4a-db79d31a7747&393217_170065") },
			{ ZalsaNiaLibraryName.GeologyLibrary                 , new PdmObjectId("11_55d7d27d-c707-4691-be35-17a0d9314c1c&393217_190576") },
			{ ZalsaNiaLibraryName.IntegratedWindowLibrary_0      , new PdmObjectId("11_e81b3c1f-35cb-488a-ac1e-820ac6289378&458753_67533") },
			{ ZalsaNiaLibraryName.DrawingNoteLibrary_1           , new PdmObjectId("11_79a94aa1-c547-4811-ab0f-57f623cde11f&458753_11") },
			{ ZalsaNiaLibraryName.ArtifoLibrary_6                , new PdmObjectId("11_0f08a406-a53c-432e-9d4a-db79d31a7747&393217_170069") },
			{ ZalsaNiaLibraryName.MfgCavityLibrary               , new PdmObjectId("11_df0240c3-d002-47f8-b37d-c979ee15cf43&196609_3027") },
			{ ZalsaNiaLibraryName.WindowStandardsLibrary         , new PdmObjectId("11_a08c49e6-a353-4576-a701-2ad5e589cc9a&196609_178094") },
			{ ZalsaNiaLibraryName.ExcelType1LinkedLibrary        , new PdmObjectId("11_fbfe63a0-b64b-4d72-9725-b529b006585d&7_74033") },
			{ ZalsaNiaLibraryName.ExcelType2LinkedLibrary        , new PdmObjectId("11_fbfe63a0-b64b-4d72-9725-b529b006585d&7_74034") },
			{ ZalsaNiaLibraryName.TubeDetailLibrary              , new PdmObjectId("11_f2d9fca5-65b7-4814-bcb1-19df7333e1f6&1_292566") },
			{ ZalsaNiaLibraryName.FlexBarLibrary_4               , new PdmObjectId("11_9a853b31-91a3-4f21-8b69-d41096477dfc&65537_12052") },
			{ ZalsaNiaLibraryName.Window3DPowerLibrary           , new PdmObjectId("11_4f497f7d-c2fc-49ea-b821-fe608cef7e16&65537_3011") },
			{ ZalsaNiaLibraryName.BuildingLibraryFloorSlab1      , new PdmObjectId("11_4bbc893e-81fd-463c-b39b-e243fbe6a725&65537_11") },
			{ ZalsaNiaLibraryName.DB_StairsTypeLibrary_Class     , new PdmObjectId("11_3e31df0d-db37-4f62-8948-379e74213a91&2_18") },
			{ ZalsaNiaLibraryName.DB_StairsTypeLibrary_Claus     , new PdmObjectId("11_3e31df0d-db37-4f62-8948-379e74213a91&2_20") },
			{ ZalsaNiaLibraryName.DB_StairsTypeLibrary_Class4    , new PdmObjectId("11_3e31df0d-db37-4f62-8948-379e74213a91&2_15") },
			{ ZalsaNiaLibraryName.DB_StairsTypeLibrary_Class5    , new PdmObjectId("11_3e31df0d-db37-4f62-8948-379e74213a91&2_21") },
			{ ZalsaNiaLibraryName.IntegratedWindowLibrary_1      , new PdmObjectId("11_e81b3c1f-35cb-488a-ac1e-820ac6289378&196609_188600") },
			{ ZalsaNiaLibraryName.DrawingFeatCtrlLibrary         , new PdmObjectId("11_a08c49e6-a353-4576-a701-2ad5e589cc9a&458753_13521") },
			{ ZalsaNiaLibraryName.DrawingAnnotatedOrdinateLibrary, new PdmObjectId("11_a08c49e6-a353-4576-a701-2ad5e589cc9a&458753_16521") },
			{ ZalsaNiaLibraryName.WindowConsoleLibrary           , new PdmObjectId("11_e81b3c1f-35cb-488a-ac1e-820ac6289378&458753_47028") },
			{ ZalsaNiaLibraryName.WindowClosureDetailLibrary     , new PdmObjectId("11_a08c49e6-a353-4576-a701-2ad5e589cc9a&196609_175093") },
			{ ZalsaNiaLibraryName.ArtifoLibrary_7                , new PdmObjectId("11_1eb70073-26a3-44c1-a86f-ff835bf8d1c1&458753_1011") },
			{ ZalsaNiaLibraryName.BodyDetailLibrary_0            , new PdmObjectId("11_d14de549-fd5d-4dda-a9ac-6e703a0e0737&17_1") },
			{ ZalsaNiaLibraryName.ProductDocumentationLibrary_0  , new PdmObjectId("11_5ef1fae8-449b-4253-9a2f-3fa308c838c8&6_1502") },
			{ ZalsaNiaLibraryName.TubeDetailLibrary_0            , new PdmObjectId("11_f2d9fca5-65b7-4814-bcb1-19df7333e1f6&1_292567") },
			{ ZalsaNiaLibraryName.ArtifoLibrary_8                , new PdmObjectId("11_2ce1b5f2-066d-4157-b6ed-e55230a9d69b&65537_3012") },
			{ ZalsaNiaLibraryName.ArtifoLibrary_9                , new PdmObjectId("11_0f08a406-a53c-432e-9d4a-db79d31a7747&393217_170066") },
			{ ZalsaNiaLibraryName.SurfaceFullLibrary_0           , new PdmObjectId("11_bb1bc080-36b1-4b2c-a8be-438d6087f9b5&6_5007") },
			{ ZalsaNiaLibraryName.WindowColumnDetailLibrary_0    , new PdmObjectId("11_6a3bf5c3-631c-47a7-b281-ea0d9b6d7875&393217_84836") },
			{ ZalsaNiaLibraryName.VentilationDuctFrenchTemplateLibrary, new PdmObjectId("11_374eb18c-255c-4ab0-a2b3-9df59144278c&2_1013") },
			{ ZalsaNiaLibraryName.FlexBarLibrary_5               , new PdmObjectId("11_6a3bf5c3-631c-47a7-b281-ea0d9b6d7875&393217_53543") },
			{ ZalsaNiaLibraryName.DrawingAnnotatedRopeLibrary_0  , new PdmObjectId("11_6a3bf5c3-631c-47a7-b281-ea0d9b6d7875&393217_84835") },
			{ ZalsaNiaLibraryName.MfgWindowLibrary_0             , new PdmObjectId("11_df0240c3-d002-47f8-b37d-c979ee15cf43&196609_3028") },
			{ ZalsaNiaLibraryName.Window2DLibrary_0              , new PdmObjectId("11_1661b809-c3f0-4c18-84f6-16feec11ad18&6_4002") },
			{ ZalsaNiaLibraryName.SurfaceTransferLibrary_0       , new PdmObjectId("11_bb1bc080-36b1-4b2c-a8be-438d6087f9b5&6_4503") },
			{ ZalsaNiaLibraryName.SurfaceTransferLibrary_1       , new PdmObjectId("11_bb1bc080-36b1-4b2c-a8be-438d6087f9b5&6_4501") },
			{ ZalsaNiaLibraryName.FlexBarLibrary_6               , new PdmObjectId("11_6a3bf5c3-631c-47a7-b281-ea0d9b6d7875&393217_70753") },
			{ ZalsaNiaLibraryName.DrawingAnnotatedCoordinateLibrary_0, new PdmObjectId("11_6a3bf5c3-631c-47a7-b281-ea0d9b6d7875&393217_95905") },
			{ ZalsaNiaLibraryName.ColumnLibrary                  , new PdmObjectId("11_380ebfc6-a594-4fe0-be67-3fa50ad730c1&65537_3515") },
			{ ZalsaNiaLibraryName.InteriorSheetLibrary           , new PdmObjectId("11_b15d9d8c-608b-4109-a1ae-5c40fc2cfc3a&65537_2014") },
			{ ZalsaNiaLibraryName.CarPaintLibrary                , new PdmObjectId("11_d69c4adb-88be-4671-b567-fa0d6cd9af2b&65537_12") },
			{ ZalsaNiaLibraryName.Rule2dLibrary                  , new PdmObjectId("11_5eef895e-003c-4bba-a780-6192aeb7d96b&3_5") },
			{ ZalsaNiaLibraryName.DrawingAnnotatedOrdinateLibrary_0, new PdmObjectId("11_ba26a145-2998-496b-91b9-87ff9e19dfcc&1_501") },
			{ ZalsaNiaLibraryName.DrawingFeatCtrlLibrary_0       , new PdmObjectId("11_d7ddac3b-c074-498e-a5d4-1252b977601a&1_502") },
			{ ZalsaNiaLibraryName.FlexBarLibrary_7               , new PdmObjectId("11_6a3bf5c3-631c-47a7-b281-ea0d9b6d7875&393217_95906") },
			{ ZalsaNiaLibraryName.FMPlateLibrary                 , new PdmObjectId("11_c722be24-b5b7-4832-a758-f9a431a06ce5&6_208609") },
			{ ZalsaNiaLibraryName.TS_FeedRatesR1SLibrary         , new PdmObjectId("11_a2064ac0-63e8-4569-8227-dcd4306abe2d&65537_1302018") },
			{ ZalsaNiaLibraryName.TS_FeedRatesR2SLibrary         , new PdmObjectId("11_a2064ac0-63e8-4569-8227-dcd4306abe2d&65537_1302017") },
			{ ZalsaNiaLibraryName.OpenGeologyLibrary             , new PdmObjectId("11_735f9b6c-5a67-40cb-a7d6-fee715777634&2_1") },
			{ ZalsaNiaLibraryName.BuildingFloorLibraryFloor1     , new PdmObjectId("11_e25022a8-bfe7-4643-95c2-a5ee4b25eb0b&2_1") },
			{ ZalsaNiaLibraryName.BuildingFloorLibraryFloor2     , new PdmObjectId("11_d3e3621b-de0d-4d9f-a0c9-2602d814e093&2_501") },
			{ ZalsaNiaLibraryName.Window3dPictureLibrary         , new PdmObjectId("11_00ee9d2e-d138-4444-b1a4-b5589bcc62b1&2_2") },
			{ ZalsaNiaLibraryName.Window2DPictureLibrary         , new PdmObjectId("11_2a11fdd2-0794-410c-9867-748dd727be00&2_1") },
			{ ZalsaNiaLibraryName.PSC3DPlacesLibrary             , new PdmObjectId("11_db0cb83d-0f62-44c4-80ad-0380216c0af8&3_501") },
			{ ZalsaNiaLibraryName.BuildingLibraryFloor2Wall1     , new PdmObjectId("11_3aff0fb7-ab54-42ce-8e99-6b99d26c7845&2_1") },
			{ ZalsaNiaLibraryName.SwitchboardHardwareLibrary     , new PdmObjectId("11_f33fe703-694a-4b64-9fff-d29fc3e28d91&6_1002") },
			{ ZalsaNiaLibraryName.MultilayerFloorSlabLibrary     , new PdmObjectId("11_381a06c5-4c99-431c-b962-3efd4c39a03e&6_503") },
			{ ZalsaNiaLibraryName.SwitchboardLayoutLibrary       , new PdmObjectId("11_f33fe703-694a-4b64-9fff-d29fc3e28d91&6_1004") },
			{ ZalsaNiaLibraryName.LDGSWallTypesLibrary           , new PdmObjectId("11_58c3c3d4-a85a-429e-b42d-72482c001a63&6_3003") },
			{ ZalsaNiaLibraryName.LDGSCeilingTypesLibrary        , new PdmObjectId("11_58c3c3d4-a85a-429e-b42d-72482c001a63&6_3006") },
			{ ZalsaNiaLibraryName.LandscapingLibrary             , new PdmObjectId("11_0c84f172-c24a-4ae9-926b-136d02e89c8e&6_1") },
			{ ZalsaNiaLibraryName.SwitchboardMaterialsLibrary    , new PdmObjectId("11_f33fe703-694a-4b64-9fff-d29fc3e28d91&6_501") },
			{ ZalsaNiaLibraryName.DesignerLibraryHullPatternsRA  , new PdmObjectId("11_df4d40c4-8053-4af2-a1d2-1959e02adb89&2_2") },
			{ ZalsaNiaLibraryName.DesignerLibraryHullPattern     , new PdmObjectId("11_df4d40c4-8053-4af2-a1d2-1959e02adb89&2_1") },
			{ ZalsaNiaLibraryName.FMItemListLibrary              , new PdmObjectId("11_58c3c3d4-a85a-429e-b42d-72482c001a63&20_1") },
			{ ZalsaNiaLibraryName.LDGSLibrary                    , new PdmObjectId("11_45256dba-2943-4497-8644-cbf7359c2259&2_1") }
		};
	}
}
