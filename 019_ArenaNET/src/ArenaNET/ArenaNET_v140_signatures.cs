/*
 * Declares the managed types of the ArenaNET namespace: pixel-format and node-metadata
 * enumerations, two value structs for interop, and the interfaces through which callers reach
 * systems, devices, buffers and device features. An ISystem lists IDeviceInfo entries and turns
 * one into an IDevice. An IDevice exposes three INodeMap objects and hands out IBuffer objects
 * through GetBuffer, which RequeueBuffer accepts back. INodeMap.GetNode and IChunkData.GetChunk
 * both return a bare INode, which callers cast to IInteger, IFloat, IBoolean, IString,
 * IEnumeration, ICommand or ICategory to reach a value. No interface here has a body, so all
 * behaviour lives in the implementing classes.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace ArenaNET
{
	/// <summary>
	/// Pixel format codes are stored as unsigned 64-bit values, yet every named member fits in 32
	/// bits; the largest is PolarizedDolp_BayerRG16 at 3138436027. InvalidPixelFormat is 0, which
	/// is also default(EPfncFormat), so an unset field or zeroed struct reads as invalid. A raw
	/// code such as 17301505ul casts straight to Mono8. A code with no member still casts without
	/// error; Enum.IsDefined then returns false and ToString yields the bare digits.
	/// </summary>
	public enum EPfncFormat : global::System.UInt64
	{
		/// <summary>
		/// Single-channel codes run from the sub-byte Mono1p, Mono2p and Mono4p up to Mono16.
		/// Unpacked, p and Packed forms of one depth each have their own value, so Mono12
		/// (17825797) and Mono12p (17563719) never compare equal. Enum.TryParse with "Mono8"
		/// returns 17301505.
		/// </summary>
		Mono1p = 16842807ul,
		Mono2p = 16908344ul,
		Mono4p = 17039417ul,
		Mono8 = 17301505ul,
		Mono8s = 17301506ul,
		Mono10 = 17825795ul,
		Mono10p = 17432646ul,
		Mono12 = 17825797ul,
		Mono12p = 17563719ul,
		Mono14 = 17825829ul,
		Mono16 = 17825799ul,
		/// <summary>
		/// Each of the four mosaic orderings BG, GB, GR and RG has its own code at every depth. For
		/// example, BayerBG8 is 17301515 and BayerRG8 is 17301513, so code that accepts any 8-bit
		/// Bayer format has to list all four.
		/// </summary>
		BayerBG8 = 17301515ul,
		BayerBG10 = 17825807ul,
		BayerBG10p = 17432658ul,
		BayerBG12 = 17825811ul,
		BayerBG12p = 17563731ul,
		BayerBG16 = 17825841ul,
		BayerGB8 = 17301514ul,
		BayerGB10 = 17825806ul,
		BayerGB10p = 17432660ul,
		BayerGB12 = 17825810ul,
		BayerGB12p = 17563733ul,
		BayerGB16 = 17825840ul,
		BayerGR8 = 17301512ul,
		BayerGR10 = 17825804ul,
		BayerGR10p = 17432662ul,
		BayerGR12 = 17825808ul,
		BayerGR12p = 17563735ul,
		BayerGR16 = 17825838ul,
		BayerRG8 = 17301513ul,
		BayerRG10 = 17825805ul,
		BayerRG10p = 17432664ul,
		BayerRG12 = 17825809ul,
		BayerRG12p = 17563737ul,
		BayerRG16 = 17825839ul,
		/// <summary>
		/// RGBa, the RGB entries and the BGR and BGRa entries below are distinct members at every
		/// depth. A match on the channel order must name the exact member.
		/// </summary>
		RGBa8 = 35651606ul,
		RGBa10 = 37748831ul,
		RGBa10p = 36175968ul,
		RGBa12 = 37748833ul,
		RGBa12p = 36700258ul,
		RGBa14 = 37748835ul,
		RGBa16 = 37748836ul,
		/// <summary>
		/// Planar variants are separate members, so RGB8 (35127316) and RGB8_Planar (35127329) must
		/// be matched one by one. The same pairing repeats for RGB10, RGB12 and RGB16.
		/// </summary>
		RGB8 = 35127316ul,
		RGB8_Planar = 35127329ul,
		RGB10 = 36700184ul,
		RGB10_Planar = 36700194ul,
		RGB10p = 35520604ul,
		RGB10p32 = 35651613ul,
		RGB12 = 36700186ul,
		RGB12_Planar = 36700195ul,
		RGB12p = 35913821ul,
		RGB14 = 36700254ul,
		RGB16 = 36700211ul,
		RGB16_Planar = 36700196ul,
		RGB565p = 34603061ul,
		/// <summary>
		/// BGR-ordered members have their own values; BGRa8 is 35651607, one above RGBa8, and BGR8
		/// is 35127317, one above RGB8. The BGR list has no _Planar or p32 entries.
		/// </summary>
		BGRa8 = 35651607ul,
		BGRa10 = 37748812ul,
		BGRa10p = 36175949ul,
		BGRa12 = 37748814ul,
		BGRa12p = 36700239ul,
		BGRa14 = 37748816ul,
		BGRa16 = 37748817ul,
		BGR8 = 35127317ul,
		BGR10 = 36700185ul,
		BGR10p = 35520584ul,
		BGR12 = 36700187ul,
		BGR12p = 35913801ul,
		BGR14 = 36700234ul,
		BGR16 = 36700235ul,
		BGR565p = 34603062ul,
		/// <summary>
		/// Single-colour-plane members R, G and B each come at 8, 10, 12 and 16 bits, every one
		/// with a distinct code.
		/// </summary>
		R8 = 17301705ul,
		R10 = 17432778ul,
		R12 = 17563851ul,
		R16 = 17825996ul,
		G8 = 17301709ul,
		G10 = 17432782ul,
		G12 = 17563855ul,
		G16 = 17826000ul,
		B8 = 17301713ul,
		B10 = 17432786ul,
		B12 = 17563859ul,
		B16 = 17826004ul,
		/// <summary>
		/// The ABC and AC groups come in interleaved and _Planar pairs at each depth. The
		/// single-axis members from Coord3D_A8 onward have no planar form.
		/// </summary>
		Coord3D_ABC8 = 35127474ul,
		Coord3D_ABC8_Planar = 35127475ul,
		Coord3D_ABC10p = 35520731ul,
		Coord3D_ABC10p_Planar = 35520732ul,
		Coord3D_ABC12p = 35913950ul,
		Coord3D_ABC12p_Planar = 35913951ul,
		Coord3D_ABC16 = 36700345ul,
		Coord3D_ABC16_Planar = 36700346ul,
		Coord3D_ABC32f = 39846080ul,
		Coord3D_ABC32f_Planar = 39846081ul,
		Coord3D_AC8 = 34603188ul,
		Coord3D_AC8_Planar = 34603189ul,
		Coord3D_AC10p = 34865392ul,
		Coord3D_AC10p_Planar = 34865393ul,
		Coord3D_AC12p = 35127538ul,
		Coord3D_AC12p_Planar = 35127539ul,
		Coord3D_AC16 = 35651771ul,
		Coord3D_AC16_Planar = 35651772ul,
		Coord3D_AC32f = 37748930ul,
		Coord3D_AC32f_Planar = 37748931ul,
		Coord3D_A8 = 17301679ul,
		Coord3D_A10p = 17432789ul,
		Coord3D_A12p = 17563864ul,
		Coord3D_A16 = 17825974ul,
		Coord3D_A32f = 18874557ul,
		Coord3D_B8 = 17301680ul,
		Coord3D_B10p = 17432790ul,
		Coord3D_B12p = 17563865ul,
		Coord3D_B16 = 17825975ul,
		Coord3D_B32f = 18874558ul,
		Coord3D_C8 = 17301681ul,
		Coord3D_C10p = 17432791ul,
		Coord3D_C12p = 17563866ul,
		Coord3D_C16 = 17825976ul,
		Coord3D_C32f = 18874559ul,
		/// <summary>
		/// Confidence1 (17301700) and Confidence1p (16842949) are different codes, so the packed
		/// and unpacked one-bit forms must be told apart.
		/// </summary>
		Confidence1 = 17301700ul,
		Confidence1p = 16842949ul,
		Confidence8 = 17301702ul,
		Confidence16 = 17825991ul,
		Confidence32f = 18874568ul,
		/// <summary>
		/// BiColor members exist in two orderings, BGRG and RGBG, at 8, 10 and 12 bits, with
		/// separate unpacked and p forms.
		/// </summary>
		BiColorBGRG8 = 34603174ul,
		BiColorBGRG10 = 35651753ul,
		BiColorBGRG10p = 34865322ul,
		BiColorBGRG12 = 35651757ul,
		BiColorBGRG12p = 35127470ul,
		BiColorRGBG8 = 34603173ul,
		BiColorRGBG10 = 35651751ul,
		BiColorRGBG10p = 34865320ul,
		BiColorRGBG12 = 35651755ul,
		BiColorRGBG12p = 35127468ul,
		/// <summary>
		/// Four SCF1 orderings follow, each spanning 8 to 16 bits with p forms at 10 and 12.
		/// </summary>
		SCF1WBWG8 = 17301607ul,
		SCF1WBWG10 = 17825896ul,
		SCF1WBWG10p = 17432681ul,
		SCF1WBWG12 = 17825898ul,
		SCF1WBWG12p = 17563755ul,
		SCF1WBWG14 = 17825900ul,
		SCF1WBWG16 = 17825901ul,
		SCF1WGWB8 = 17301614ul,
		SCF1WGWB10 = 17825903ul,
		SCF1WGWB10p = 17432688ul,
		SCF1WGWB12 = 17825905ul,
		SCF1WGWB12p = 17563762ul,
		SCF1WGWB14 = 17825907ul,
		SCF1WGWB16 = 17825908ul,
		SCF1WGWR8 = 17301621ul,
		SCF1WGWR10 = 17825910ul,
		SCF1WGWR10p = 17432695ul,
		SCF1WGWR12 = 17825912ul,
		SCF1WGWR12p = 17563769ul,
		SCF1WGWR14 = 17825914ul,
		SCF1WGWR16 = 17825915ul,
		SCF1WRWG8 = 17301628ul,
		SCF1WRWG10 = 17825917ul,
		SCF1WRWG10p = 17432702ul,
		SCF1WRWG12 = 17825919ul,
		SCF1WRWG12p = 17563776ul,
		SCF1WRWG14 = 17825921ul,
		SCF1WRWG16 = 17825922ul,
		/// <summary>
		/// Colour-space prefixes (none, 601, 709, 2020), subsampling (none, 411, 422) and
		/// component-order suffixes each yield a distinct member. YCbCr422_8 (34603067) and
		/// YCbCr422_8_CbYCrY (34603075) are different codes, so the order must match exactly.
		/// </summary>
		YCbCr8 = 35127387ul,
		YCbCr8_CbYCr = 35127354ul,
		YCbCr10_CbYCr = 36700291ul,
		YCbCr10p_CbYCr = 35520644ul,
		YCbCr12_CbYCr = 36700293ul,
		YCbCr12p_CbYCr = 35913862ul,
		YCbCr411_8 = 34340954ul,
		YCbCr411_8_CbYYCrYY = 34340924ul,
		YCbCr422_8 = 34603067ul,
		YCbCr422_8_CbYCrY = 34603075ul,
		YCbCr422_10 = 35651685ul,
		YCbCr422_10_CbYCrY = 35651737ul,
		YCbCr422_10p = 34865287ul,
		YCbCr422_10p_CbYCrY = 34865306ul,
		YCbCr422_12 = 35651686ul,
		YCbCr422_12_CbYCrY = 35651739ul,
		YCbCr422_12p = 35127432ul,
		YCbCr422_12p_CbYCrY = 35127452ul,
		YCbCr601_8_CbYCr = 35127357ul,
		YCbCr601_10_CbYCr = 36700297ul,
		YCbCr601_10p_CbYCr = 35520650ul,
		YCbCr601_12_CbYCr = 36700299ul,
		YCbCr601_12p_CbYCr = 35913868ul,
		YCbCr601_411_8_CbYYCrYY = 34340927ul,
		YCbCr601_422_8 = 34603070ul,
		YCbCr601_422_8_CbYCrY = 34603076ul,
		YCbCr601_422_10 = 35651725ul,
		YCbCr601_422_10_CbYCrY = 35651741ul,
		YCbCr601_422_10p = 34865294ul,
		YCbCr601_422_10p_CbYCrY = 34865310ul,
		YCbCr601_422_12 = 35651727ul,
		YCbCr601_422_12_CbYCrY = 35651743ul,
		YCbCr601_422_12p = 35127440ul,
		YCbCr601_422_12p_CbYCrY = 35127456ul,
		YCbCr709_8_CbYCr = 35127360ul,
		YCbCr709_10_CbYCr = 36700305ul,
		YCbCr709_10p_CbYCr = 35520658ul,
		YCbCr709_12_CbYCr = 36700307ul,
		YCbCr709_12p_CbYCr = 35913876ul,
		YCbCr709_411_8_CbYYCrYY = 34340930ul,
		YCbCr709_422_8 = 34603073ul,
		YCbCr709_422_8_CbYCrY = 34603077ul,
		YCbCr709_422_10 = 35651733ul,
		YCbCr709_422_10_CbYCrY = 35651745ul,
		YCbCr709_422_10p = 34865302ul,
		YCbCr709_422_10p_CbYCrY = 34865314ul,
		YCbCr709_422_12 = 35651735ul,
		YCbCr709_422_12_CbYCrY = 35651747ul,
		YCbCr709_422_12p = 35127448ul,
		YCbCr709_422_12p_CbYCrY = 35127460ul,
		YCbCr2020_8_CbYCr = 35127540ul,
		YCbCr2020_10_CbYCr = 36700405ul,
		YCbCr2020_10p_CbYCr = 35520758ul,
		YCbCr2020_12_CbYCr = 36700407ul,
		YCbCr2020_12p_CbYCr = 35913976ul,
		YCbCr2020_411_8_CbYYCrYY = 34341113ul,
		YCbCr2020_422_8 = 34603258ul,
		YCbCr2020_422_8_CbYCrY = 34603259ul,
		YCbCr2020_422_10 = 35651836ul,
		YCbCr2020_422_10_CbYCrY = 35651837ul,
		YCbCr2020_422_10p = 34865406ul,
		YCbCr2020_422_10p_CbYCrY = 34865407ul,
		YCbCr2020_422_12 = 35651840ul,
		YCbCr2020_422_12_CbYCrY = 35651841ul,
		YCbCr2020_422_12p = 35127554ul,
		YCbCr2020_422_12p_CbYCrY = 35127555ul,
		/// <summary>
		/// The four YUV members are separate from the YCbCr ones; YUV422_8 is 34603058 while
		/// YCbCr422_8 is 34603067.
		/// </summary>
		YUV8_UYV = 35127328ul,
		YUV411_8_UYYVYY = 34340894ul,
		YUV422_8 = 34603058ul,
		YUV422_8_UYVY = 34603039ul,
		/// <summary>
		/// The Packed names are members apart from the p names above: Mono10Packed is 17563652
		/// while Mono10p is 17432646. Code that accepts either layout has to list both.
		/// </summary>
		Mono10Packed = 17563652ul,
		Mono12Packed = 17563654ul,
		BayerBG10Packed = 17563689ul,
		BayerBG12Packed = 17563693ul,
		BayerGB10Packed = 17563688ul,
		BayerGB12Packed = 17563692ul,
		BayerGR10Packed = 17563686ul,
		BayerGR12Packed = 17563690ul,
		BayerRG10Packed = 17563687ul,
		BayerRG12Packed = 17563691ul,
		RGB10V1Packed = 35651612ul,
		RGB12V1Packed = 35913780ul,
		/// <summary>\rst The following pixel formats may only be used for polarization data  \endrst</summary>
		PolarizeMono8 = 2164785153ul,
		PolarizeMono12p = 2165047367ul,
		PolarizeMono12Packed = 2165047302ul,
		PolarizeMono12 = 2165309448ul,
		PolarizeMono16 = 2165309447ul,
		PolarizedAngles_0d_45d_90d_135d_Mono8 = 2183135247ul,
		PolarizedAngles_0d_45d_90d_135d_Mono12p = 2184183839ul,
		PolarizedAngles_0d_45d_90d_135d_Mono16 = 2185232431ul,
		PolarizedStokes_S0_S1_S2_Mono8 = 2182611007ul,
		PolarizedStokes_S0_S1_S2_Mono12p = 2183397455ul,
		PolarizedStokes_S0_S1_S2_Mono16 = 2184183903ul,
		PolarizedStokes_S0_S1_S2_S3_Mono8 = 2183135343ul,
		PolarizedStokes_S0_S1_S2_S3_Mono12p = 2184183935ul,
		PolarizedStokes_S0_S1_S2_S3_Mono16 = 2185232527ul,
		PolarizedAolp_Mono8 = 2164785375ul,
		PolarizedAolp_Mono12p = 2165047535ul,
		PolarizedDolp_Mono8 = 2164785343ul,
		PolarizedDolp_Mono12p = 2165047503ul,
		PolarizedDolp_Mono16 = 2853218986ul,
		PolarizedDolpAolp_Mono8 = 2182086815ul,
		PolarizedDolpAolp_Mono12p = 2182611119ul,
		Coord3D_ABCY16s = 2185233408ul,
		Coord3D_ABC16s = 2184184833ul,
		Coord3D_C16s = 2165310466ul,
		Coord3D_ABCY16 = 2185233411ul,
		/// <summary>
		/// The BayerRG polarized members parallel the Mono ones by name but carry their own values.
		/// PolarizedAolp_Mono8 is 2164785375, while PolarizedAolp_BayerRG8 is 2164785887.
		/// </summary>
		PolarizedAngles_0d_45d_90d_135d_BayerRG8 = 2183135759ul,
		PolarizedAngles_0d_45d_90d_135d_BayerRG12p = 2184184351ul,
		PolarizedStokes_S0_S1_S2_BayerRG8 = 2182611519ul,
		PolarizedStokes_S0_S1_S2_BayerRG12p = 2183397967ul,
		PolarizedStokes_S0_S1_S2_S3_BayerRG8 = 2183135855ul,
		PolarizedStokes_S0_S1_S2_S3_BayerRG12p = 2184184447ul,
		PolarizedAolp_BayerRG8 = 2164785887ul,
		PolarizedAolp_BayerRG12p = 2165048047ul,
		PolarizedDolp_BayerRG8 = 2164785855ul,
		PolarizedDolp_BayerRG12p = 2165048015ul,
		PolarizedDolp_BayerRG16 = 3138436027ul,
		PolarizedDolpAolp_BayerRG8 = 2182087327ul,
		PolarizedDolpAolp_BayerRG12p = 2182611631ul,
		/// <summary>
		/// The 24-bit Bayer members repeat the GR, RG, GB, BG ordering as consecutive codes
		/// 2165835009 to 2165835012, following Mono24.
		/// </summary>
		Mono24 = 2165835008ul,
		BayerGR24 = 2165835009ul,
		BayerRG24 = 2165835010ul,
		BayerGB24 = 2165835011ul,
		BayerBG24 = 2165835012ul,
		RGB24 = 2185757957ul,
		BGR24 = 2185757958ul,
		/// <summary>\rst New pixel formats for GigE Vision 2.1, used with YCbCr422 PFNC format \endrst</summary>
		YCbCr422_16_CbYCrY = 2183136519ul,
		YCbCr422_24_CbYCrY = 2184185096ul,
		YCbCr411_16_CbYYCrYY = 2182612233ul,
		YCbCr411_24_CbYYCrYY = 2183398666ul,
		/// <summary>\rst New pixel formats for GigE Vision 2.1 and USB3 Vision 1.1, used with polarized PFNC formats \endrst</summary>
		PolarizedDolpAngle_Mono8 = 2182086911ul,
		PolarizedDolpAngle_Mono12p = 2182611215ul,
		PolarizedDolpAngle_Mono16 = 2183135519ul,
		PolarizedDolpAngle_BayerRG8 = 2182087423ul,
		PolarizedDolpAngle_BayerRG12p = 2182611727ul,
		PolarizedDolpAngle_BayerRG16 = 2183136031ul,
		Coord3D_C16Y8 = 2182611972ul,
		Coord3D_CY16 = 2183136261ul,
		/// <summary>\rst New pixel formats \endrst</summary>
		QOI_Mono8 = 2164787712ul,
		QOI_BayerGR8 = 2164787968ul,
		QOI_BayerRG8 = 2164787969ul,
		QOI_BayerGB8 = 2164787970ul,
		QOI_BayerBG8 = 2164787971ul,
		QOI_RGB8 = 2182613505ul,
		QOI_BGR8 = 2182613506ul,
		QOI_YCbCr8 = 2182613507ul,
		QOI_YCbCr8_CbYCr = 2182613508ul,
		/// <summary>
		/// Dual members cover Mono and the four Bayer orderings at 8, 10, 12 and 16 bits, each with
		/// unpacked, p and Packed forms at 10 and 12.
		/// </summary>
		DualMono8 = 2164789249ul,
		DualMono10 = 2165313539ul,
		DualMono10p = 2164920390ul,
		DualMono10Packed = 2165051396ul,
		DualMono12 = 2165313541ul,
		DualMono12p = 2165051463ul,
		DualMono12Packed = 2165051398ul,
		DualMono16 = 2165313543ul,
		DualBayerRG8 = 2164789257ul,
		DualBayerRG10 = 2165313549ul,
		DualBayerRG10p = 2164920408ul,
		DualBayerRG10Packed = 2165051431ul,
		DualBayerRG12 = 2165313553ul,
		DualBayerRG12p = 2165051481ul,
		DualBayerRG12Packed = 2165051435ul,
		DualBayerRG16 = 2165313583ul,
		DualBayerGR8 = 2164789256ul,
		DualBayerGR10 = 2165313548ul,
		DualBayerGR10p = 2164920406ul,
		DualBayerGR10Packed = 2165051430ul,
		DualBayerGR12 = 2165313552ul,
		DualBayerGR12p = 2165051479ul,
		DualBayerGR12Packed = 2165051434ul,
		DualBayerGR16 = 2165313582ul,
		DualBayerBG8 = 2164789259ul,
		DualBayerBG10 = 2165313551ul,
		DualBayerBG10p = 2164920402ul,
		DualBayerBG10Packed = 2165051433ul,
		DualBayerBG12 = 2165313555ul,
		DualBayerBG12p = 2165051475ul,
		DualBayerBG12Packed = 2165051437ul,
		DualBayerBG16 = 2165313585ul,
		DualBayerGB8 = 2164789258ul,
		DualBayerGB10 = 2165313550ul,
		DualBayerGB10p = 2164920404ul,
		DualBayerGB10Packed = 2165051432ul,
		DualBayerGB12 = 2165313554ul,
		DualBayerGB12p = 2165051477ul,
		DualBayerGB12Packed = 2165051436ul,
		DualBayerGB16 = 2165313584ul,
		/// <summary>
		/// The Quad members follow the same pattern as the Dual list, with a different code for
		/// every entry; QuadMono8 is 2164797441 against DualMono8's 2164789249.
		/// </summary>
		QuadMono8 = 2164797441ul,
		QuadMono10 = 2165321731ul,
		QuadMono10p = 2164928582ul,
		QuadMono10Packed = 2165059588ul,
		QuadMono12 = 2165321733ul,
		QuadMono12p = 2165059655ul,
		QuadMono12Packed = 2165059590ul,
		QuadMono16 = 2165321735ul,
		QuadBayerRG8 = 2164797449ul,
		QuadBayerRG10 = 2165321741ul,
		QuadBayerRG10p = 2164928600ul,
		QuadBayerRG10Packed = 2165059623ul,
		QuadBayerRG12 = 2165321745ul,
		QuadBayerRG12p = 2165059673ul,
		QuadBayerRG12Packed = 2165059627ul,
		QuadBayerRG16 = 2165321775ul,
		QuadBayerGR8 = 2164797448ul,
		QuadBayerGR10 = 2165321740ul,
		QuadBayerGR10p = 2164928598ul,
		QuadBayerGR10Packed = 2165059622ul,
		QuadBayerGR12 = 2165321744ul,
		QuadBayerGR12p = 2165059671ul,
		QuadBayerGR12Packed = 2165059626ul,
		QuadBayerGR16 = 2165321774ul,
		QuadBayerBG8 = 2164797451ul,
		QuadBayerBG10 = 2165321743ul,
		QuadBayerBG10p = 2164928594ul,
		QuadBayerBG10Packed = 2165059625ul,
		QuadBayerBG12 = 2165321747ul,
		QuadBayerBG12p = 2165059667ul,
		QuadBayerBG12Packed = 2165059629ul,
		QuadBayerBG16 = 2165321777ul,
		QuadBayerGB8 = 2164797450ul,
		QuadBayerGB10 = 2165321742ul,
		QuadBayerGB10p = 2164928596ul,
		QuadBayerGB10Packed = 2165059624ul,
		QuadBayerGB12 = 2165321746ul,
		QuadBayerGB12p = 2165059669ul,
		QuadBayerGB12Packed = 2165059628ul,
		QuadBayerGB16 = 2165321776ul,
		/// <summary>
		/// The CFA members name their pattern in the suffix (RB, BR, RBGG, GGRB and so on), and
		/// each pattern runs through 8, 10, 10p, 10Packed, 12, 12p, 12Packed and 16.
		/// </summary>
		CFA1by2_RB8 = 2164785170ul,
		CFA1by2_RB10 = 2165309466ul,
		CFA1by2_RB10p = 2164916319ul,
		CFA1by2_RB10Packed = 2165047348ul,
		CFA1by2_RB12 = 2165309510ul,
		CFA1by2_RB12p = 2165047392ul,
		CFA1by2_RB12Packed = 2165047414ul,
		CFA1by2_RB16 = 2165309496ul,
		CFA1by2_BR8 = 2164785171ul,
		CFA1by2_BR10 = 2165309467ul,
		CFA1by2_BR10p = 2164916320ul,
		CFA1by2_BR10Packed = 2165047349ul,
		CFA1by2_BR12 = 2165309511ul,
		CFA1by2_BR12p = 2165047393ul,
		CFA1by2_BR12Packed = 2165047415ul,
		CFA1by2_BR16 = 2165309497ul,
		CFA_RBGG8 = 2164785164ul,
		CFA_RBGG10 = 2165309460ul,
		CFA_RBGG10p = 2164916313ul,
		CFA_RBGG10Packed = 2165047342ul,
		CFA_RBGG12 = 2165309504ul,
		CFA_RBGG12p = 2165047386ul,
		CFA_RBGG12Packed = 2165047408ul,
		CFA_RBGG16 = 2165309490ul,
		CFA_BRGG8 = 2164785165ul,
		CFA_BRGG10 = 2165309461ul,
		CFA_BRGG10p = 2164916314ul,
		CFA_BRGG10Packed = 2165047343ul,
		CFA_BRGG12 = 2165309505ul,
		CFA_BRGG12p = 2165047387ul,
		CFA_BRGG12Packed = 2165047409ul,
		CFA_BRGG16 = 2165309491ul,
		CFA_GGRB8 = 2164785166ul,
		CFA_GGRB10 = 2165309462ul,
		CFA_GGRB10p = 2164916315ul,
		CFA_GGRB10Packed = 2165047344ul,
		CFA_GGRB12 = 2165309506ul,
		CFA_GGRB12p = 2165047388ul,
		CFA_GGRB12Packed = 2165047410ul,
		CFA_GGRB16 = 2165309492ul,
		CFA_GGBR8 = 2164785167ul,
		CFA_GGBR10 = 2165309463ul,
		CFA_GGBR10p = 2164916316ul,
		CFA_GGBR10Packed = 2165047345ul,
		CFA_GGBR12 = 2165309507ul,
		CFA_GGBR12p = 2165047389ul,
		CFA_GGBR12Packed = 2165047411ul,
		CFA_GGBR16 = 2165309493ul,
		CFA2by1_WB8 = 2164785172ul,
		CFA2by1_WB10 = 2165309468ul,
		CFA2by1_WB10p = 2164916321ul,
		CFA2by1_WB10Packed = 2165047350ul,
		CFA2by1_WB12 = 2165309512ul,
		CFA2by1_WB12p = 2165047394ul,
		CFA2by1_WB12Packed = 2165047416ul,
		CFA2by1_WB16 = 2165309498ul,
		CFA2by1_BW8 = 2164785173ul,
		CFA2by1_BW10 = 2165309469ul,
		CFA2by1_BW10p = 2164916322ul,
		CFA2by1_BW10Packed = 2165047351ul,
		CFA2by1_BW12 = 2165309513ul,
		CFA2by1_BW12p = 2165047395ul,
		CFA2by1_BW12Packed = 2165047417ul,
		CFA2by1_BW16 = 2165309499ul,
		CFA4by1_WBGR8 = 2164785168ul,
		CFA4by1_WBGR10 = 2165309464ul,
		CFA4by1_WBGR10p = 2164916317ul,
		CFA4by1_WBGR10Packed = 2165047346ul,
		CFA4by1_WBGR12 = 2165309508ul,
		CFA4by1_WBGR12p = 2165047390ul,
		CFA4by1_WBGR12Packed = 2165047412ul,
		CFA4by1_WBGR16 = 2165309494ul,
		CFA4by1_RGBW8 = 2164785169ul,
		CFA4by1_RGBW10 = 2165309465ul,
		CFA4by1_RGBW10p = 2164916318ul,
		CFA4by1_RGBW10Packed = 2165047347ul,
		CFA4by1_RGBW12 = 2165309509ul,
		CFA4by1_RGBW12p = 2165047391ul,
		CFA4by1_RGBW12Packed = 2165047413ul,
		CFA4by1_RGBW16 = 2165309495ul,
		/// <summary>
		/// RGBY8 and BGRY8 are adjacent codes, 2183135233 and 2183135234.
		/// </summary>
		RGBY8 = 2183135233ul,
		BGRY8 = 2183135234ul,
		/// <summary>
		/// The unpacked Mono12 polarized members are distinct from their 12p counterparts;
		/// PolarizedAolp_Mono12 is 2165309679 and PolarizedAolp_Mono12p is 2165047535.
		/// </summary>
		PolarizedAngles_0d_45d_90d_135d_Mono12 = 2185232415ul,
		PolarizedStokes_S0_S1_S2_S3_Mono12 = 2185232511ul,
		PolarizedAolp_Mono12 = 2165309679ul,
		PolarizedDolp_Mono12 = 2165309647ul,
		PolarizedDolpAolp_Mono12 = 2183135407ul,
		Coord3D_ABCY8 = 2183136259ul,
		Coord3D_CY8 = 2182087684ul,
		Coord3D_Y16 = 2182087685ul,
		PolarizedAngles_0d_45d_90d_135d_BayerRG12 = 2185232927ul,
		PolarizedStokes_S0_S1_S2_S3_BayerRG12 = 2185233023ul,
		PolarizedAolp_BayerRG12 = 2165310191ul,
		PolarizedDolp_BayerRG12 = 2165310159ul,
		PolarizedDolpAolp_BayerRG12 = 2183135919ul,
		YCbCr16_CbYCr = 2184185095ul,
		YCbCr24_CbYCr = 2185757960ul,
		/// <summary>
		/// The _2ch members are codes separate from the plain Dual members; DualMono8_2ch is
		/// 2165313537 and DualMono8 is 2164789249.
		/// </summary>
		DualMono8_2ch = 2165313537ul,
		DualMono10_2ch = 2166362115ul,
		DualMono12_2ch = 2166362117ul,
		DualMono16_2ch = 2166362119ul,
		DualBayerRG8_2ch = 2165313545ul,
		DualBayerRG10_2ch = 2166362125ul,
		DualBayerRG12_2ch = 2166362129ul,
		DualBayerRG16_2ch = 2166362159ul,
		DualBayerGR8_2ch = 2165313544ul,
		DualBayerGR10_2ch = 2166362124ul,
		DualBayerGR12_2ch = 2166362128ul,
		DualBayerGR16_2ch = 2166362158ul,
		DualBayerBG8_2ch = 2165313547ul,
		DualBayerBG10_2ch = 2166362127ul,
		DualBayerBG12_2ch = 2166362131ul,
		DualBayerBG16_2ch = 2166362161ul,
		DualBayerGB8_2ch = 2165313546ul,
		DualBayerGB10_2ch = 2166362126ul,
		DualBayerGB12_2ch = 2166362130ul,
		DualBayerGB16_2ch = 2166362160ul,
		/// <summary>
		/// The _4ch members stand apart from the plain Quad list in the same way; QuadMono8_4ch is
		/// 2166370305 against QuadMono8's 2164797441.
		/// </summary>
		QuadMono8_4ch = 2166370305ul,
		QuadMono10_4ch = 2168467459ul,
		QuadMono12_4ch = 2168467461ul,
		QuadMono16_4ch = 2168467463ul,
		QuadBayerRG8_4ch = 2166370313ul,
		QuadBayerRG10_4ch = 2168467469ul,
		QuadBayerRG12_4ch = 2168467473ul,
		QuadBayerRG16_4ch = 2168467503ul,
		QuadBayerGR8_4ch = 2166370312ul,
		QuadBayerGR10_4ch = 2168467468ul,
		QuadBayerGR12_4ch = 2168467472ul,
		QuadBayerGR16_4ch = 2168467502ul,
		QuadBayerBG8_4ch = 2166370315ul,
		QuadBayerBG10_4ch = 2168467471ul,
		QuadBayerBG12_4ch = 2168467475ul,
		QuadBayerBG16_4ch = 2168467505ul,
		QuadBayerGB8_4ch = 2166370314ul,
		QuadBayerGB10_4ch = 2168467470ul,
		QuadBayerGB12_4ch = 2168467474ul,
		QuadBayerGB16_4ch = 2168467504ul,
		/// <summary>\rst New pixel formats \endrst</summary>
		BelrirelXYTP128f = 2189444438ul,
		/// <summary>\rst Invalid pixel format. \endrst</summary>
		InvalidPixelFormat = 0ul
	} // EPfncFormat
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// Unknown is 0, so default(EPixelEndianness) and any zeroed field read as Unknown rather than
	/// as Little or Big.
	/// </summary>
	public enum EPixelEndianness
	{
		Unknown = 0,
		Little = 1,
		Big = 2
	} // EPixelEndianness
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// Unknown is the last member, 7, not 0. So default(ERepresentation) is Linear, and an unset
	/// value cannot be told apart from a real Linear one.
	/// </summary>
	public enum ERepresentation
	{
		Linear = 0,
		Logarithmic = 1,
		Boolean = 2,
		PureNumber = 3,
		HexNumber = 4,
		IPV4Address = 5,
		MACAddress = 6,
		Unknown = 7
	} // ERepresentation
} // ArenaNET
namespace ArenaNET
{
	/// <summary>\rst Specifies the visibility of the feature. The visibility value marks a feature's suitability for a certain user for use with the device.\endrst</summary>
	public enum EVisibility
	{
		/// <summary>\rst The feature is visible for beginners (Beginner &lt; Expert &lt; Guru).\endrst</summary>
		Beginner = 0,
		/// <summary>\rst The feature is visible for experts. (Beginner &lt; Expert &lt; Guru).\endrst</summary>
		Expert = 1,
		/// <summary>\rst The feature is visible for gurus. (Beginner &lt; Expert &lt; Guru).\endrst</summary>
		Guru = 2,
		/// <summary>\rst The feature is always hidden.\endrst</summary>
		Invisible = 3,
		/// <summary>\rst The feature's visibility is not known.\endrst</summary>
		Unknown = 4
	} // EVisibility
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// Yes is 0 and No is 1, so default(EYesNo) is Yes. Treating the numeric value as a truth flag
	/// inverts the meaning; compare against the named members instead.
	/// </summary>
	public enum EYesNo
	{
		Yes = 0,
		No = 1,
		Unknown = 2
	} // EYesNo
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// Marshal.SizeOf reports 16 bytes for this struct. Its only field is one private Int64, so
	/// from C# the contents are opaque, and the 64-bit field gives the block 8-byte alignment.
	/// NativeCppClass marks it as a native C++ type carried by value.
	/// </summary>
	[StructLayout( LayoutKind.Sequential, Size = 16)]
	[CLSCompliant(false)]
	[NativeCppClass]
	public struct EvsRawDecodedEvent
	{    
		/// <summary>
		/// This field is the only member and is never exposed. It sets the alignment of the 16-byte
		/// block, not a readable value.
		/// </summary>
		private Int64 alignment;
	} // EvsRawDecodedEvent
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// This struct has no StructLayout attribute, so C# gives it sequential layout with default
	/// packing. The two Byte fields are followed by six bytes of padding, timestamp sits at offset
	/// 8 and gvspBlockId at 16, for 24 bytes in all.
	/// </summary>
	public struct EvsRawTriggerEvent
	{
		/// <summary>
		/// The two Byte fields share the first eight-byte slot with the padding after them.
		/// </summary>
		public Byte id;
		public Byte polarity;
		public global::System.UInt64 timestamp;
		public global::System.UInt64 gvspBlockId;
	} // EvsRawTriggerEvent
} // ArenaNET
namespace ArenaNET
{
	/// <summary>\rst All types derived from :cpp:type:`IBase` are included in `name-space`_ ``ArenaNET``.\endrst</summary>
	public interface IBase
	{
		EAccessMode AccessMode { get; }
		/// <summary>
		/// MarshalAs U1 on these getters declares a one-byte boolean at the interop boundary
		/// instead of the default four-byte Win32 BOOL. The same attribute recurs on every bool
		/// member below.
		/// </summary>
		bool IsAvailable { [return: MarshalAs(UnmanagedType.U1)] get; }
		bool IsReadable { [return: MarshalAs(UnmanagedType.U1)] get; }
		bool IsWritable { [return: MarshalAs(UnmanagedType.U1)] get; }
		
	} // IBase
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// This is one of the IValue subtypes that a bare INode from GetNode or GetChunk is cast to
	/// when reading a flag.
	/// </summary>
	public interface IBoolean : IValue
	{
		/// <summary>
		/// Both accessors carry U1, so reads and writes cross the boundary as one byte.
		/// </summary>
		bool Value { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)]set; }

	} // IBoolean
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// IImage, IChunkData and ICompressedImage all derive from this interface, so every view of a
	/// buffer keeps the size, frame and validity members declared here.
	/// </summary>
	public interface IBuffer
	{
		/// <summary>
		/// The raw handle is an IntPtr, while DataArray gives the bytes as a managed array.
		/// </summary>
		global::System.IntPtr NativePtr { get; }
		Byte[] DataArray { get; }
		/// <summary>
		/// The three sizes are UInt32, so no buffer can report more than 4294967295 bytes.
		/// </summary>
		UInt32 SizeFilled { get; }
		UInt32 PayloadSize { get; }
		UInt32 SizeOfBuffer { get; }
		global::System.UInt64 FrameId { get; }
		EBufferPayloadType PayloadType { get; }
		bool HasImageData { [return: MarshalAs(UnmanagedType.U1)] get; }
		bool HasChunkData { [return: MarshalAs(UnmanagedType.U1)] get; }
		bool IsCompressedImage { [return: MarshalAs(UnmanagedType.U1)] get; }
		/// <summary>
		/// Each of the three As methods returns an interface that is itself an IBuffer. The
		/// HasImageData, HasChunkData and IsCompressedImage flags above sit beside them with
		/// matching names.
		/// </summary>
		ArenaNET.IImage AsImage();
		ArenaNET.IChunkData AsChunkData();
		ArenaNET.ICompressedImage AsCompressedImage();
		bool IsIncomplete { [return: MarshalAs(UnmanagedType.U1)] get; }
		bool DataIsLargerThanBuffer { [return: MarshalAs(UnmanagedType.U1)] get; }
		/// <summary>
		/// The attribute returns the CRC result as a one-byte boolean.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool VerifyCRC();
		global::System.IntPtr PrivateUserData { get; }
		
	} // IBuffer
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// Features holds IValue items, and ICategory is itself an IValue, so categories can nest
	/// inside other categories.
	/// </summary>
	public interface ICategory : IValue
	{
		global::System.Collections.Generic.List<IValue> Features { get; }

	} // ICategory
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// GetChunk works like INodeMap.GetNode, returning a bare INode that must be cast to a value
	/// interface to read the chunk.
	/// </summary>
	public interface IChunkData : IBuffer
	{
		ArenaNET.INode GetChunk(String name);
		/// <summary>
		/// The new modifier hides IBuffer.AsImage. A call through an IChunkData reference binds to
		/// this member, while a call through IBuffer binds to the base one, so an implementation
		/// may answer them differently.
		/// </summary>
		new ArenaNET.IImage AsImage();
		
	} // IChunkData
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// Execute returns nothing, so IsDone is the only member here that reports on the command's
	/// state.
	/// </summary>
	public interface ICommand : IValue
	{
		void Execute();
		bool IsDone { [return: MarshalAs(UnmanagedType.U1)] get; }

	} // ICommand
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// PixelFormat is an EPfncFormat, so all the casting and Enum.IsDefined rules above apply to
	/// it. The two timestamps are separate UInt64 values whose units are not stated here.
	/// </summary>
	public interface ICompressedImage : IBuffer
	{
		EPfncFormat PixelFormat { get; }
		global::System.UInt64 Timestamp { get; }
		global::System.UInt64 TimestampNs { get; }
		global::System.UInt64 LeaderReceivedTimestamp { get; }
		/// <summary>
		/// Like IChunkData.AsImage, this hides the IBuffer member of the same name, and the static
		/// type of the reference chooses which one is called.
		/// </summary>
		new ArenaNET.IChunkData AsChunkData();

	} // ICompressedImage
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// The three node maps are separate properties, so a feature name must be looked up in the map
	/// that holds it. Buffers leave through GetBuffer and are handed back through RequeueBuffer.
	/// </summary>
	public interface IDevice
	{
		ArenaNET.INodeMap NodeMap { get; }
		ArenaNET.INodeMap TLStreamNodeMap { get; }
		ArenaNET.INodeMap TLDeviceNodeMap { get; }
		bool IsConnected { [return: MarshalAs(UnmanagedType.U1)] get; }
		/// <summary>
		/// numBuffers and the timeout of GetBuffer are both UInt64; their units are not stated
		/// here.
		/// </summary>
		void StartStream(global::System.UInt64 numBuffers);
		void StopStream();
		ArenaNET.IBuffer GetBuffer(global::System.UInt64 timeout);
		void RequeueBuffer(ArenaNET.IBuffer buffer);
		/// <summary>
		/// The nested delegate is referred to as IDevice.del and takes an IImage. It is a separate
		/// type from ISystem.del, which takes an IDevice.
		/// </summary>
		delegate void del(ArenaNET.IImage image);

	} // IDevice
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// IpAddressStr is a string and MacAddress is an Int64, while ISystem.ForceIp takes UInt64 for
	/// both. Both values need converting before that call.
	/// </summary>
	public interface IDeviceInfo
	{
		String IpAddressStr { get; }
		String ModelName { get; }
		/// <summary>
		/// Converting to UInt64 for ForceIp needs an explicit cast; a negative Int64 wraps to a
		/// large unsigned value.
		/// </summary>
		Int64 MacAddress { get; }

	} // IDeviceInfo
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// Symbolic is read-only, so an entry's name is taken from here rather than set.
	/// </summary>
	public interface IEnumEntry : IValue
	{
		String Symbolic { get; }

	} // IEnumEntry
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// Entry has no setter, so a new value goes in only through FromString.
	/// </summary>
	public interface IEnumeration : IValue
	{
		ArenaNET.IEnumEntry Entry { get; }
		void FromString(String value);

	} // IEnumeration
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// Value, Min and Max are all Double, and unlike IInteger there is no Inc member for step size.
	/// </summary>
	public interface IFloat : IValue
	{
		Double Value { get; set; }
		Double Min { get; }
		Double Max { get; }

	} // IFloat
} // ArenaNET
namespace ArenaNET
{
	public interface IImage : IBuffer
	{

	} // IImage
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// Inc appears only on IInteger and sits beside Value, Min and Max.
	/// </summary>
	public interface IInteger : IValue
	{
		Int64 Value { get; set; }
		Int64 Min { get; }
		Int64 Max { get; }
		Int64 Inc { get; }

	} // IInteger
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// This interface declares no members and derives from nothing, so it offers nothing beyond
	/// object.
	/// </summary>
	public interface IInterfaceInfo
	{

	} // IInterfaceInfo
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// INode adds nothing to IBase, so a node returned by GetNode or GetChunk exposes only access
	/// mode and the availability, readable and writable flags. Reading a value needs a cast to one
	/// of the IValue subtypes.
	/// </summary>
	public interface INode : IBase
	{

	} // INode
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// GetNode takes a feature name and returns a bare INode, so the caller casts it, for example
	/// with "as IInteger", and gets null when the node is of another kind.
	/// </summary>
	public interface INodeMap
	{
		ArenaNET.INode GetNode(String name);
		void InvalidateNodes();

	} // INodeMap
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// IOverlayInfo is empty and not derived from INode, so no node map lookup yields one.
	/// </summary>
	public interface IOverlayInfo
	{

	} // IOverlayInfo
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// IPort derives from INode directly, not from IValue, so it sits outside the value interfaces
	/// and adds no members.
	/// </summary>
	public interface IPort : INode
	{

	} // IPort
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// IRegister derives from IValue but adds no members, so a cast to it reveals nothing beyond
	/// IBase.
	/// </summary>
	public interface IRegister : IValue
	{

	} // IRegister
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// ISelector is empty and inherits from nothing.
	/// </summary>
	public interface ISelector
	{

	} // ISelector
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// The value is read and written as a whole String, with no length or range members.
	/// </summary>
	public interface IString : IValue
	{
		String Value { get; set; }

	} // IString
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// Devices returns IDeviceInfo entries, CreateDevice turns one into an IDevice, and
	/// DestroyDevice takes an IDevice back.
	/// </summary>
	public interface ISystem
	{
		global::System.Collections.Generic.List<ArenaNET.IDeviceInfo> Devices { get; }
		/// <summary>
		/// The timeout is UInt64, and the call returns nothing, so results are read afterwards from
		/// Devices.
		/// </summary>
		void UpdateDevices(global::System.UInt64 timeout);
		ArenaNET.IDevice CreateDevice(ArenaNET.IDeviceInfo deviceInfo);
		void DestroyDevice(ArenaNET.IDevice device);
		/// <summary>
		/// All four arguments are UInt64. An IDeviceInfo's Int64 MacAddress and string IpAddressStr
		/// must be converted before they can be passed.
		/// </summary>
		void ForceIp(global::System.UInt64 macAddress, global::System.UInt64 ipAddress, global::System.UInt64 subnetMask, global::System.UInt64 defaultGateway);
		/// <summary>
		/// This delegate is referred to as ISystem.del and takes an IDevice, unlike IDevice.del,
		/// which takes an IImage.
		/// </summary>
		delegate void del(ArenaNET.IDevice device);

	} // ISystem
} // ArenaNET
namespace ArenaNET
{
	/// <summary>
	/// IValue adds no members to INode. It is the common base of the typed value interfaces and the
	/// element type of ICategory.Features.
	/// </summary>
	public interface IValue : INode
	{

	} // IValue
} // ArenaNET
