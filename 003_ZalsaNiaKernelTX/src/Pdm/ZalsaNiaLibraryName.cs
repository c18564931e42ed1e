using System;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>Is the type of library.</summary>
	[Serializable]
	public enum ZalsaNiaLibraryName : short
	{
		/// <summary>No library.</summary>
		None,

		/// <summary>Machining and shop floor documents (English).</summary>
		MachiningStandardTemplates_En,

		/// <summary>Machining and shop floor documents (French).</summary>
		MachiningStandardTemplates_Fr,

		/// <summary>Standard templates (English).</summary>
		StandardTemplates_En,

		/// <summary>Standard templates (French).</summary>
		StandardTemplates_Fr,

		/// <summary>Standard templates (Cyrillic).</summary>
		StandardTemplates_Ru,

		/// <summary>Steel documents (English).</summary>
		SteelStandardTemplates_En,

		/// <summary>Steel documents (French).</summary>
		SteelStandardTemplates_Fr,

		/// <summary>Steel templates (English).</summary>
		SteelTemplates_En,

		/// <summary>Steel templates (French).</summary>
		SteelTemplates_Fr,

		/// <summary>Tooling documents (English).</summary>
		ToolingStandardTemplates_En,

		/// <summary>Tooling documents (French).</summary>
		ToolingStandardTemplates_Fr,

		/// <summary>Tooling templates (English).</summary>
		ToolingTemplates_En,

		/// <summary>Tooling templates (French).</summary>
		ToolingTemplates_Fr,

		/// <summary>ZalsaNia templates.</summary>
		ZalsaNia,

		/// <summary>ABB robots templates.</summary>
		ZalsaNiaABBRobots,

		/// <summary>AFNOR piping templates.</summary>
		ZalsaNiaAFNORMechanical,

		/// <summary>Amada bending templates.</summary>
		ZalsaNiaAmadaBending,

		/// <summary>AMSE mechanical templates.</summary>
		ZalsaNiaANSIMechanical,

		/// <summary>AMSE piping templates.</summary>
		ZalsaNiaANSIPiping,

		/// <summary>Bending action templates.</summary>
		ZalsaNiaBending,

		/// <summary>Blum templates.</summary>
		ZalsaNiaBlum,

		/// <summary>Blim components templates.</summary>
		ZalsaNiaBlumComponents,

		/// <summary>Brick textures templates.</summary>
		ZalsaNiaBrickTextures,

		/// <summary>Building action templates.</summary>
		ZalsaNiaBuilding,

		/// <summary>EN mechanical templates.</summary>
		ZalsaNiaCENMechanical,

		/// <summary>Concret textures templates.</summary>
		ZalsaNiaConcreteTextures,

		/// <summary>Cutting condition templates.</summary>
		ZalsaNiaCuttingConditions,

		/// <summary>DIN mechanical templates.</summary>
		ZalsaNiaDINMechanical,

		/// <summary>DIN piping templates.</summary>
		ZalsaNiaDINPiping,

		/// <summary>DME Europe templates.</summary>
		ZalsaNiaDMEEuropeTooling,

		/// <summary>DME inch templates.</summary>
		ZalsaNiaDMEInchTooling,

		/// <summary>Electrode templates.</summary>
		ZalsaNiaElectrode,

		/// <summary>Fabric textures templates.</summary>
		ZalsaNiaFabricTextures,

		/// <summary>Fanuc robots templates.</summary>
		ZalsaNiaFanucRobots,

		/// <summary>FCPK templates.</summary>
		ZalsaNiaFCPKTooling,

		/// <summary>FIBRO templates.</summary>
		ZalsaNiaFibroTooling,

		/// <summary>Floor textures templates.</summary>
		ZalsaNiaFloorTextures,

		/// <summary>Forster templates.</summary>
		ZalsaNiaForster,

		/// <summary>Futaba templates.</summary>
		ZalsaNiaFutabaTooling,

		/// <summary>GB mechnal templates.</summary>
		ZalsaNiaGBMechanical,

		/// <summary>Hasco templates.</summary>
		ZalsaNiaHascoTooling,

		/// <summary>HDRI Haven textures templates.</summary>
		ZalsaNiaHDRIHAVENEnvironments,

		/// <summary>IFC templates.</summary>
		ZalsaNiaIFC,

		/// <summary>IFC architecture templates.</summary>
		ZalsaNiaIFCArchitectureDomain,

		/// <summary>IFC building control templates.</summary>
		ZalsaNiaIFCBuildingControlsDomain,

		/// <summary>IFC electrical templates.</summary>
		ZalsaNiaIFCElectricalDomain,

		/// <summary>IFC hvac templates.</summary>
		ZalsaNiaIFCHVACDomain,

		/// <summary>IFC plumbing templates.</summary>
		ZalsaNiaIFCPlumbingFireProtectionDomain,

		/// <summary>IFC structure elements tempaltes.</summary>
		ZalsaNiaIFCStructuralElementsDomain,

		/// <summary>Industrial textures templates.</summary>
		ZalsaNiaIndustrialTextures,

		/// <summary>INSPECT templates.</summary>
		ZalsaNiaINSPECT,

		/// <summary>INSPECT standards templates (French).</summary>
		ZalsaNiaINSPECTStandards_fr,

		/// <summary>INSPECT standards templates (English).</summary>
		ZalsaNiaINSPECTStandards_en,

		/// <summary>ISO mechanical templates.</summary>
		ZalsaNiaISOMechanical,

		/// <summary>ISO paping templates.</summary>
		ZalsaNiaISOPiping,

		/// <summary>Jansen templates.</summary>
		ZalsaNiaJansen,

		/// <summary>Jewelery materials templates.</summary>
		ZalsaNiaJewelryMaterials,

		/// <summary>Jewelery textures templates.</summary>
		ZalsaNiaJewelryTextures,

		/// <summary>Kuka robots templates.</summary>
		ZalsaNiaKukaRobots,

		/// <summary>Leather textures templates.</summary>
		ZalsaNiaLeatherTextures,

		/// <summary>Machining action templates.</summary>
		ZalsaNiaMachining,

		/// <summary>Machining templates available on DMS.</summary>
		ZalsaNiaMachiningCloudToolsTemplates,

		/// <summary>Machining equipments templates.</summary>
		ZalsaNiaMachiningEquipments,

		/// <summary>LT templates.</summary>
		ZalsaNiaMachiningLangTechnik,

		/// <summary>Machining methods templates.</summary>
		ZalsaNiaMachiningMethods,

		/// <summary>Machining tools templates.</summary>
		ZalsaNiaMachiningTools,

		/// <summary>Machining user cutting conditions templates.</summary>
		ZalsaNiaMachiningUserCuttingConditions,

		/// <summary>Machining user settings templates.</summary>
		ZalsaNiaMachiningUserSettings,

		/// <summary>Machining user tools templates.</summary>
		ZalsaNiaMachiningUserTools,

		/// <summary>Machining user tools templates.</summary>
		ZalsaNiaMachiningUserToolsDraft,

		/// <summary>Macon templates.</summary>
		ZalsaNiaMACONPiping,

		/// <summary>Steel materials templates.</summary>
		ZalsaNiaMaterials,

		/// <summary>Mdl templates.</summary>
		ZalsaNiaMDLTooling,

		/// <summary>Mechanical action templates.</summary>
		ZalsaNiaMechanical,

		/// <summary>Metric piping templates.</summary>
		ZalsaNiaMetricPiping,

		/// <summary>Meusburger templates.</summary>
		ZalsaNiaMeusburgerTooling,

		/// <summary>Misumi templates.</summary>
		ZalsaNiaMisumiTooling,

		/// <summary>Mould design templates.</summary>
		ZalsaNiaMold,

		/// <summary>Mould dessign inches templates.</summary>
		ZalsaNiaMoldInch,

		/// <summary>Machining templates for tab.</summary>
		ZalsaNiaNCLeadInOut,

		/// <summary>Machining templates for machines.</summary>
		ZalsaNiaNCMachines,

		/// <summary>Machining templates for sheet metal.</summary>
		ZalsaNiaNCMachinesSheetMetal,

		/// <summary>Machining templates for wire machines.</summary>
		ZalsaNiaNCMachinesWire,

		/// <summary>Machining templates for ABB robots.</summary>
		ZalsaNiaNCRobotsABB,

		/// <summary>Machining templates for Fanuc robots.</summary>
		ZalsaNiaNCRobotsFANUC,

		/// <summary>Machining templates for Staubli robots.</summary>
		ZalsaNiaNCRobotsSTÄUBLI,

		/// <summary>Machining templates for universal robots.</summary>
		ZalsaNiaNCRobotsUNIVERSALROBOTS,

		/// <summary>PSC templates.</summary>
		ZalsaNiaPCSTooling,

		/// <summary>Pedrotti templates.</summary>
		ZalsaNiaPedrottiTooling,

		/// <summary>Polimold templates.</summary>
		ZalsaNiaPolimoldTooling,

		/// <summary>Progressive die templates.</summary>
		ZalsaNiaProgressiveDie,

		/// <summary>Progressive dessign action templates.</summary>
		ZalsaNiaProgressiveTooling,

		/// <summary>Rabourdin templates.</summary>
		ZalsaNiaRabourdinTooling,

		/// <summary>Rendering materials templates.</summary>
		ZalsaNiaRenderingMaterials,

		/// <summary>RP tehnic templates.</summary>
		ZalsaNiaRpTechnik,

		/// <summary>Machining templates for sheet metal tap.</summary>
		ZalsaNiaSheetMetalCutLeadInOut,

		/// <summary>Machining templates for sheet metal cuter.</summary>
		ZalsaNiaSheetMetalCutTechnologies,

		/// <summary>System thermplastic SMS templates.</summary>
		ZalsaNiaSMSPiping,

		/// <summary>Stäubli robots templates.</summary>
		ZalsaNiaStaubliRobots,

		/// <summary>Stone textures templates.</summary>
		ZalsaNiaStoneTextures,

		/// <summary>Teamcenter library templates.</summary>
		ZalsaNiaTeamcenterLibrary,

		/// <summary>Generics textures templates.</summary>
		ZalsaNiaTextures,

		/// <summary>Tile textures templates.</summary>
		ZalsaNiaTileTextures,

		/// <summary>Tooling action templates.</summary>
		ZalsaNiaTooling,

		/// <summary>Bending machine templates.</summary>
		ZalsaNiaTrumpfBending,

		/// <summary>UunitRobot templates.</summary>
		ZalsaNiaUniversalRobotsRobots,

		/// <summary>Materials stamping templates.</summary>
		ZalsaNiaUnstampingMaterials,

		/// <summary>vanel template.</summary>
		ZalsaNiaVanelSprings,

		/// <summary>Wall textures templates.</summary>
		ZalsaNiaWallTextures,

		/// <summary>Machining methods templates.</summary>
		ZalsaNiaWireMethods,

		/// <summary>Electroerosion action templates (old).</summary>
		ZalsaNiaWireTechnologies,

		/// <summary>Electroerosion action templates (new).</summary>
		ZalsaNiaWireTechnology,

		/// <summary>Wood materials templates.</summary>
		ZalsaNiaWood,

		/// <summary>Wood machining action templates.</summary>
		ZalsaNiaWoodMachining,

		/// <summary>Wood machining tools action templates.</summary>
		ZalsaNiaWoodMachiningTools,

		/// <summary>Wood textures action templates.</summary>
		ZalsaNiaWoodTextures,

		/// <summary>Wurth templates.</summary>
		ZalsaNiaWurth,

		/// <summary>Electroerosion documents (English).</summary>
		WireMachiningStandardTemplates_En,

		/// <summary>Electroerosion documents (French).</summary>
		WireMachiningStandardTemplates_Fr,

		/// <summary>Project templates.</summary>
		ZalsaNiaWoodNCMachines,

		/// <summary>Project templates.</summary>
		ZalsaNiaWoodMachiningEquipments,

		/// <summary>Project templates.</summary>
		ZalsaNiaWoodMachiningMethods,

		/// <summary>Project templates.</summary>
		ZalsaNiaWoodMachiningGTCTools,

		/// <summary>Project templates.</summary>
		ZalsaNiaWoodMachiningUserSettings,

		/// <summary>Shop floor templates.</summary>
		ZalsaNiaShopFloorToolTemplates,

		/// <summary>Project templates.</summary>
		ZalsaNiaChNCMachinesFenteZo,

		/// <summary>Project templates.</summary>
		ZalsaNiaChNCMachinesGarviLia,

		/// <summary>Project templates.</summary>
		ZalsaNiaChNCMachinesDRARORIX,

		/// <summary>Project templates.</summary>
		ZalsaNiaChNCMachinesEvmelin,

		/// <summary>Project templates.</summary>
		ZalsaNiaChNCMachinesRenviVo,

		/// <summary>Project templates.</summary>
		ZalsaNiaChNCMachinesJALSARA,

		/// <summary>Documents templates for wood machining.</summary>
		WoodMachiningStandardTemplates,

		/// <summary>ZalsaNia Blum wooden parts templates.</summary>
		ZalsaNiaBlumWoodenParts,

		/// <summary>Wood drilling components templates.</summary>
		ZalsaNiaWoodComponents,

		/// <summary>Wood drilling cabinet templates.</summary>
		ZalsaNiaWoodCabinets,

		/// <summary>ZalsaNia Wood local project templates oly in English.</summary>
		WoodProjectTemplates_En,

		/// <summary>ZalsaNia Wood local project templates oly in French.</summary>
		WoodProjectTemplates_Fr,

		/// <summary>Documents templates for wood machining in English (US).</summary>
		WoodStandardTemplates_EnUS,

		/// <summary>Documents templates for wood machining in French (France).</summary>
		WoodStandardTemplates_FrFR,

		/// <summary>Decorative components templates.</summary>
		ZalsaNiaDecorativeComponents,

		/// <summary>ZalsaNia Locinox templates.</summary>
		ZalsaNiaLocinox,

		/// <summary>Additional documents (English).</summary>
		MachiningAdditionalTemplates_En,

		/// <summary>Additinal documents (French).</summary>
		MachiningAdditionalTemplates_Fr,

		/// <summary>ZalsaNia JK Technic.</summary>
		ZalsaNiaJKTechnic,

		/// <summary>Wood machining cutting conditions.</summary>
		ZalsaNiaWoodMachiningCuttingConditions,

		/// <summary>The libraries whose projects Session names.</summary>
		ArtifoLibrary,
		ArtifoLibrary_0,
		DrawingAnnotatedPointLibrary,
		DrawingAnnotatedSegmentLibrary,
		DrawingViewLibrary,
		RawBarLibrary,
		RawMoldLibrary,
		RawPipeLibrary,
		RawPlateLibrary,
		RawProfileLibrary,
		RawRodLibrary,
		RawSectionLibrary,
		RawSheetLibrary,
		RawTubeLibrary,
		SurfaceTransferLibrary,
		SwitchboardLibrary,
		Window2DLibrary,
		WindowColumnDetailLibrary,
		WindowDetailLibrary,
		ProductDocumentationLibrary,
		BlumComponentsLibrary,
		WindowCharacteristicsLibrary,
		DrawingSketchPointLibrary,
		MfgWindowLibrary,
		DrawingDimensionLibrary,
		BodyDetailLibrary,
		ADCTypeLibrary,
		EDCTypeLibrary,
		PSCTypeLibrary,
		RDCTypeLibrary,
		SDCTypeLibrary,
		DrawingSketchSegmentLibrary,
		FlexBarLibrary,
		DrawingTemplateLibrary,
		ArtifoLibrary_1,
		FMProductionLibrary,
		MfgMoldingLibrary,
		MfgElectrodeLibrary,
		WindowExtrusionLibrary,
		SurfaceFullLibrary,
		Window3DProfileLibrary,
		IntegratedWindowLibrary,
		DrawingSketchAnnotatedPointLibrary,
		TS_AccessoryTypeLibrary,
		DrawingAnnotatedLibrary,
		StyleFeatureLibrary,
		DrawingNoteLibrary,
		MaterialLibrary,
		OpeningLibrary,
		DrawingHatchLibrary,
		OpeningMaterialLibrary,
		OpeningOperationLibrary,
		OpeningPositionLibrary,
		OpeningProfileLibrary,
		OpeningTypeLibrary,
		EquipmentLibrary,
		DrawingAnnotatedCoordinateLibrary,
		BuildingLibraryFloor1,
		BuildingLibraryFloor2,
		DrawingNoteLibrary_0,
		ArtifoLibrary_2,
		CarFullLibrary,
		ArtifoLibrary_3,
		ArtifoLibrary_4,
		SurfaceRepairLibrary,
		SurfaceBlendLibrary,
		VentilationDuctLibraryFrench,
		BuildingLibraryFloorWall1,
		FlexBarLibrary_0,
		DMU_ViewLibrary,
		FlexBarLibrary_1,
		FlexBarLibrary_2,
		BuildingLibraryFloorSlab1Wall1,
		BuildingLibraryFloorSlab1Wall2,
		FlexBarLibrary_3,
		DrawingAnnotatedRopeLibrary,
		ArtifoLibrary_5,
		GeologyLibrary,
		IntegratedWindowLibrary_0,
		DrawingNoteLibrary_1,
		ArtifoLibrary_6,
		MfgCavityLibrary,
		WindowStandardsLibrary,
		ExcelType1LinkedLibrary,
		ExcelType2LinkedLibrary,
		TubeDetailLibrary,
		FlexBarLibrary_4,
		Window3DPowerLibrary,
		BuildingLibraryFloorSlab1,
		DB_StairsTypeLibrary_Class,
		DB_StairsTypeLibrary_Claus,
		DB_StairsTypeLibrary_Class4,
		DB_StairsTypeLibrary_Class5,
		IntegratedWindowLibrary_1,
		DrawingFeatCtrlLibrary,
		DrawingAnnotatedOrdinateLibrary,
		WindowConsoleLibrary,
		WindowClosureDetailLibrary,
		ArtifoLibrary_7,
		BodyDetailLibrary_0,
		ProductDocumentationLibrary_0,
		TubeDetailLibrary_0,
		ArtifoLibrary_8,
		ArtifoLibrary_9,
		SurfaceFullLibrary_0,
		WindowColumnDetailLibrary_0,
		VentilationDuctFrenchTemplateLibrary,
		FlexBarLibrary_5,
		DrawingAnnotatedRopeLibrary_0,
		MfgWindowLibrary_0,
		Window2DLibrary_0,
		SurfaceTransferLibrary_0,
		SurfaceTransferLibrary_1,
		FlexBarLibrary_6,
		DrawingAnnotatedCoordinateLibrary_0,
		ColumnLibrary,
		InteriorSheetLibrary,
		CarPaintLibrary,
		Rule2dLibrary,
		DrawingAnnotatedOrdinateLibrary_0,
		DrawingFeatCtrlLibrary_0,
		FlexBarLibrary_7,
		FMPlateLibrary,
		TS_FeedRatesR1SLibrary,
		TS_FeedRatesR2SLibrary,
		OpenGeologyLibrary,
		BuildingFloorLibraryFloor1,
		BuildingFloorLibraryFloor2,
		Window3dPictureLibrary,
		Window2DPictureLibrary,
		PSC3DPlacesLibrary,
		BuildingLibraryFloor2Wall1,
		SwitchboardHardwareLibrary,
		MultilayerFloorSlabLibrary,
		SwitchboardLayoutLibrary,
		LDGSWallTypesLibrary,
		LDGSCeilingTypesLibrary,
		LandscapingLibrary,
		SwitchboardMaterialsLibrary,
		DesignerLibraryHullPatternsRA,
		DesignerLibraryHullPattern,
		FMItemListLibrary,
		LDGSLibrary
	}
}
