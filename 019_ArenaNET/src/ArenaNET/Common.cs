/*
 * Translates enum values between the native Arena and GenApi types and the managed ArenaNET enums,
 * and holds one shared constant. Most pairs switch case by case and send any unlisted value to a
 * fallback. In the From direction that fallback is usually Unknown. In the To direction it is the
 * native undefined member or, for a few enums, an ordinary member. Pixel endianness, pixel format
 * and payload type are instead cast by numeric value with no check. The converters keep no state.
 */
using System;
using GenApi_3_3_BELRIREL;
using GenICam_3_3_BELRIREL;
using EBayerAlgorithmCPP = Arena._EBayerAlgorithm;
using PfncFormat_ = SaveNET.PfncFormat;

namespace ArenaNET
{
	public class Consts
	{
		/// <summary>
		/// Equals UInt64.MaxValue, with every one of the 64 bits set.
		/// </summary>
		public const UInt64 INF = 0xFFFFFFFFFFFFFFFF;
	}

	/// <summary>
	/// Each From/To pair below must change together when a member is added to either enum, because
	/// a member missing from a switch silently takes that method's default.
	/// </summary>
	class Trans
	{
		/// <summary>
		/// Only two native values are matched, so DirectionalFilter and every unmatched value fall
		/// to the default and the result is never Unknown; an out-of-range native value, for
		/// example, comes back as DirectionalFilter.
		/// </summary>
		public static EBayerAlgorithm FromNativeBayerAlgorithm(EBayerAlgorithmCPP cpp)
		{
			EBayerAlgorithm cs;

			switch (cpp)
			{
				case EBayerAlgorithmCPP.DirectionalInterpolation:
					cs = EBayerAlgorithm.DirectionalInterpolation;
					break;
				case EBayerAlgorithmCPP.AdaptiveHomogeneityDirected:
					cs = EBayerAlgorithm.AdaptiveHomogeneityDirected;
					break;
				default:
					cs = EBayerAlgorithm.DirectionalFilter;
					break;
			}

			return cs;
		}

		/// <summary>
		/// Mirror of the method above: anything other than the two named algorithms, out-of-range
		/// values included, becomes the native DirectionalFilter.
		/// </summary>
		public static EBayerAlgorithmCPP ToNativeBayerAlgorithm(EBayerAlgorithm cs)
		{
			EBayerAlgorithmCPP cpp;

			switch (cs)
			{
				case EBayerAlgorithm.DirectionalInterpolation:
					cpp = EBayerAlgorithmCPP.DirectionalInterpolation;
					break;
				case EBayerAlgorithm.AdaptiveHomogeneityDirected:
					cpp = EBayerAlgorithmCPP.AdaptiveHomogeneityDirected;
					break;
				default:
					cpp = EBayerAlgorithmCPP.DirectionalFilter;
					break;
			}

			return cpp;
		}

		/// <summary>
		/// Plain cast by numeric value, so the two enums must keep identical numbers; an unmatched
		/// number passes through as an unnamed enum value instead of failing.
		/// </summary>
		public static EPixelEndianness FromNativePixelEndianness(global::Arena._EPixelEndianness cpp)
		{
			return (EPixelEndianness)cpp;
		}

		public static global::Arena._EPixelEndianness ToNativePixelEndianness(EPixelEndianness cs)
		{
			return (global::Arena._EPixelEndianness)cs;
		}

		/// <summary>
		/// The native value is taken as uint and reused as the managed format number, and no lookup
		/// checks that the number names a known format.
		/// </summary>
		public static EPfncFormat FromNativePfncFormat(PfncFormat_ cpp)
		{
			return (EPfncFormat)(uint)cpp;
		}

		/// <summary>
		/// Reverse cast with no range check: an EPfncFormat number with no native counterpart is
		/// passed on unchanged.
		/// </summary>
		public static PfncFormat_ ToNativePfncFormat(EPfncFormat cs)
		{
			return (PfncFormat_)cs;
		}

		/// <summary>
		/// Payload type is cast by number in both directions, so the managed and native members
		/// must share values.
		/// </summary>
		public static EBufferPayloadType FromNativeBufferPayloadType(global::Arena._EBufferPayloadType cpp)
		{
			return (EBufferPayloadType)cpp;
		}

		public static global::Arena._EBufferPayloadType ToNativeBufferPayloadType(EBufferPayloadType cs)
		{
			return (global::Arena._EBufferPayloadType)cs;
		}

		/// <summary>
		/// For example, the native undefined notation matches no case and becomes Unknown, and
		/// Unknown passed to ToNativeDisplayNotation becomes the native undefined value, so Unknown
		/// survives a round trip.
		/// </summary>
		public static EDisplayNotation FromNativeDisplayNotation(GenApi_3_3_BELRIREL._EDisplayNotation cpp)
		{
			EDisplayNotation cs;

			switch (cpp)
			{
				case GenApi_3_3_BELRIREL._EDisplayNotation.fnAutomatic:
					cs = EDisplayNotation.fnAutomatic;
					break;
				case GenApi_3_3_BELRIREL._EDisplayNotation.fnFixed:
					cs = EDisplayNotation.fnFixed;
					break;
				case GenApi_3_3_BELRIREL._EDisplayNotation.fnScientific:
					cs = EDisplayNotation.fnScientific;
					break;
				default:
					cs = EDisplayNotation.Unknown;
					break;
			}

			return cs;
		}

		public static GenApi_3_3_BELRIREL._EDisplayNotation ToNativeDisplayNotation(EDisplayNotation cs)
		{
			GenApi_3_3_BELRIREL._EDisplayNotation cpp;

			switch (cs)
			{
				case EDisplayNotation.fnAutomatic:
					cpp = GenApi_3_3_BELRIREL._EDisplayNotation.fnAutomatic;
					break;
				case EDisplayNotation.fnFixed:
					cpp = GenApi_3_3_BELRIREL._EDisplayNotation.fnFixed;
					break;
				case EDisplayNotation.fnScientific:
					cpp = GenApi_3_3_BELRIREL._EDisplayNotation.fnScientific;
					break;
				default:
					cpp = GenApi_3_3_BELRIREL._EDisplayNotation._UndefinedEDisplayNotation;
					break;
			}

			return cpp;
		}

		/// <summary>
		/// Seven named representations map one to one, and any other native value, the undefined
		/// one included, becomes Unknown.
		/// </summary>
		public static ERepresentation FromNativeRepresentation(GenApi_3_3_BELRIREL._ERepresentation cpp)
		{
			ERepresentation cs;

			switch (cpp)
			{
				case GenApi_3_3_BELRIREL._ERepresentation.Linear:
					cs = ERepresentation.Linear;
					break;
				case GenApi_3_3_BELRIREL._ERepresentation.Logarithmic:
					cs = ERepresentation.Logarithmic;
					break;
				case GenApi_3_3_BELRIREL._ERepresentation.Boolean:
					cs = ERepresentation.Boolean;
					break;
				case GenApi_3_3_BELRIREL._ERepresentation.PureNumber:
					cs = ERepresentation.PureNumber;
					break;
				case GenApi_3_3_BELRIREL._ERepresentation.HexNumber:
					cs = ERepresentation.HexNumber;
					break;
				case GenApi_3_3_BELRIREL._ERepresentation.IPV4Address:
					cs = ERepresentation.IPV4Address;
					break;
				case GenApi_3_3_BELRIREL._ERepresentation.MACAddress:
					cs = ERepresentation.MACAddress;
					break;
				default:
					cs = ERepresentation.Unknown;
					break;
			}

			return cs;
		}

		/// <summary>
		/// Unknown and any unlisted managed value go to the native undefined representation.
		/// </summary>
		public static GenApi_3_3_BELRIREL._ERepresentation ToNativeRepresentation(ERepresentation cs)
		{
			GenApi_3_3_BELRIREL._ERepresentation cpp;

			switch (cs)
			{
				case ERepresentation.Linear:
					cpp = GenApi_3_3_BELRIREL._ERepresentation.Linear;
					break;
				case ERepresentation.Logarithmic:
					cpp = GenApi_3_3_BELRIREL._ERepresentation.Logarithmic;
					break;
				case ERepresentation.Boolean:
					cpp = GenApi_3_3_BELRIREL._ERepresentation.Boolean;
					break;
				case ERepresentation.PureNumber:
					cpp = GenApi_3_3_BELRIREL._ERepresentation.PureNumber;
					break;
				case ERepresentation.HexNumber:
					cpp = GenApi_3_3_BELRIREL._ERepresentation.HexNumber;
					break;
				case ERepresentation.IPV4Address:
					cpp = GenApi_3_3_BELRIREL._ERepresentation.IPV4Address;
					break;
				case ERepresentation.MACAddress:
					cpp = GenApi_3_3_BELRIREL._ERepresentation.MACAddress;
					break;
				default:
					cpp = GenApi_3_3_BELRIREL._ERepresentation._UndefinedRepresentation;
					break;
			}

			return cpp;
		}

		/// <summary>
		/// Native values other than the three increment modes become Unknown.
		/// </summary>
		public static EIncMode FromNativeIncMode(GenApi_3_3_BELRIREL._EIncMode cpp)
		{
			EIncMode cs;

			switch (cpp)
			{
				case GenApi_3_3_BELRIREL._EIncMode.noIncrement:
					cs = EIncMode.noIncrement;
					break;
				case GenApi_3_3_BELRIREL._EIncMode.fixedIncrement:
					cs = EIncMode.fixedIncrement;
					break;
				case GenApi_3_3_BELRIREL._EIncMode.listIncrement:
					cs = EIncMode.listIncrement;
					break;
				default:
					cs = EIncMode.Unknown;
					break;
			}

			return cs;
		}

		/// <summary>
		/// Unlike most To converters, this default picks noIncrement rather than an undefined
		/// member, so Unknown goes out as noIncrement, comes back as noIncrement and does not
		/// survive a round trip.
		/// </summary>
		public static GenApi_3_3_BELRIREL._EIncMode ToNativeIncMode(EIncMode cs)
		{
			GenApi_3_3_BELRIREL._EIncMode cpp;

			switch (cs)
			{
				case EIncMode.noIncrement:
					cpp = GenApi_3_3_BELRIREL._EIncMode.noIncrement;
					break;
				case EIncMode.fixedIncrement:
					cpp = GenApi_3_3_BELRIREL._EIncMode.fixedIncrement;
					break;
				case EIncMode.listIncrement:
					cpp = GenApi_3_3_BELRIREL._EIncMode.listIncrement;
					break;
				default:
					cpp = GenApi_3_3_BELRIREL._EIncMode.noIncrement;
					break;
			}

			return cpp;
		}

		/// <summary>
		/// Twelve interface kinds map by name; anything else becomes Unknown.
		/// </summary>
		public static EInterfaceType FromNativeInterfaceType(GenApi_3_3_BELRIREL._EInterfaceType cpp)
		{
			EInterfaceType cs;

			switch (cpp)
			{
				case GenApi_3_3_BELRIREL._EInterfaceType.intfIValue:
					cs = EInterfaceType.intfIValue;
					break;
				case GenApi_3_3_BELRIREL._EInterfaceType.intfIBase:
					cs = EInterfaceType.intfIBase;
					break;
				case GenApi_3_3_BELRIREL._EInterfaceType.intfIInteger:
					cs = EInterfaceType.intfIInteger;
					break;
				case GenApi_3_3_BELRIREL._EInterfaceType.intfIBoolean:
					cs = EInterfaceType.intfIBoolean;
					break;
				case GenApi_3_3_BELRIREL._EInterfaceType.intfICommand:
					cs = EInterfaceType.intfICommand;
					break;
				case GenApi_3_3_BELRIREL._EInterfaceType.intfIFloat:
					cs = EInterfaceType.intfIFloat;
					break;
				case GenApi_3_3_BELRIREL._EInterfaceType.intfIString:
					cs = EInterfaceType.intfIString;
					break;
				case GenApi_3_3_BELRIREL._EInterfaceType.intfIRegister:
					cs = EInterfaceType.intfIRegister;
					break;
				case GenApi_3_3_BELRIREL._EInterfaceType.intfICategory:
					cs = EInterfaceType.intfICategory;
					break;
				case GenApi_3_3_BELRIREL._EInterfaceType.intfIEnumeration:
					cs = EInterfaceType.intfIEnumeration;
					break;
				case GenApi_3_3_BELRIREL._EInterfaceType.intfIEnumEntry:
					cs = EInterfaceType.intfIEnumEntry;
					break;
				case GenApi_3_3_BELRIREL._EInterfaceType.intfIPort:
					cs = EInterfaceType.intfIPort;
					break;
				default:
					cs = EInterfaceType.Unknown;
					break;
			}

			return cs;
		}

		/// <summary>
		/// The default here is intfIBase, so Unknown goes out as intfIBase and comes back as
		/// intfIBase, not Unknown.
		/// </summary>
		public static GenApi_3_3_BELRIREL._EInterfaceType ToNativeInterfaceType(EInterfaceType cs)
		{
			GenApi_3_3_BELRIREL._EInterfaceType cpp;

			switch (cs)
			{
				case EInterfaceType.intfIValue:
					cpp = GenApi_3_3_BELRIREL._EInterfaceType.intfIValue;
					break;
				case EInterfaceType.intfIBase:
					cpp = GenApi_3_3_BELRIREL._EInterfaceType.intfIBase;
					break;
				case EInterfaceType.intfIInteger:
					cpp = GenApi_3_3_BELRIREL._EInterfaceType.intfIInteger;
					break;
				case EInterfaceType.intfIBoolean:
					cpp = GenApi_3_3_BELRIREL._EInterfaceType.intfIBoolean;
					break;
				case EInterfaceType.intfICommand:
					cpp = GenApi_3_3_BELRIREL._EInterfaceType.intfICommand;
					break;
				case EInterfaceType.intfIFloat:
					cpp = GenApi_3_3_BELRIREL._EInterfaceType.intfIFloat;
					break;
				case EInterfaceType.intfIString:
					cpp = GenApi_3_3_BELRIREL._EInterfaceType.intfIString;
					break;
				case EInterfaceType.intfIRegister:
					cpp = GenApi_3_3_BELRIREL._EInterfaceType.intfIRegister;
					break;
				case EInterfaceType.intfICategory:
					cpp = GenApi_3_3_BELRIREL._EInterfaceType.intfICategory;
					break;
				case EInterfaceType.intfIEnumeration:
					cpp = GenApi_3_3_BELRIREL._EInterfaceType.intfIEnumeration;
					break;
				case EInterfaceType.intfIEnumEntry:
					cpp = GenApi_3_3_BELRIREL._EInterfaceType.intfIEnumEntry;
					break;
				case EInterfaceType.intfIPort:
					cpp = GenApi_3_3_BELRIREL._EInterfaceType.intfIPort;
					break;
				default:
					cpp = GenApi_3_3_BELRIREL._EInterfaceType.intfIBase;
					break;
			}

			return cpp;
		}

		/// <summary>
		/// Six link kinds map by name; any other native value becomes Unknown.
		/// </summary>
		public static ELinkType FromNativeLinkType(GenApi_3_3_BELRIREL._ELinkType cpp)
		{
			ELinkType cs;

			switch (cpp)
			{
				case GenApi_3_3_BELRIREL._ELinkType.ctParentNodes:
					cs = ELinkType.ctParentNodes;
					break;
				case GenApi_3_3_BELRIREL._ELinkType.ctReadingChildren:
					cs = ELinkType.ctReadingChildren;
					break;
				case GenApi_3_3_BELRIREL._ELinkType.ctWritingChildren:
					cs = ELinkType.ctWritingChildren;
					break;
				case GenApi_3_3_BELRIREL._ELinkType.ctInvalidatingChildren:
					cs = ELinkType.ctInvalidatingChildren;
					break;
				case GenApi_3_3_BELRIREL._ELinkType.ctDependingNodes:
					cs = ELinkType.ctDependingNodes;
					break;
				case GenApi_3_3_BELRIREL._ELinkType.ctTerminalNodes:
					cs = ELinkType.ctTerminalNodes;
					break;
				default:
					cs = ELinkType.Unknown;
					break;
			}

			return cs;
		}

		/// <summary>
		/// Unknown and unlisted values fall back to ctParentNodes, a real link kind, rather than an
		/// undefined member.
		/// </summary>
		public static GenApi_3_3_BELRIREL._ELinkType ToNativeLinkType(ELinkType cs)
		{
			GenApi_3_3_BELRIREL._ELinkType cpp;

			switch (cs)
			{
				case ELinkType.ctParentNodes:
					cpp = GenApi_3_3_BELRIREL._ELinkType.ctParentNodes;
					break;
				case ELinkType.ctReadingChildren:
					cpp = GenApi_3_3_BELRIREL._ELinkType.ctReadingChildren;
					break;
				case ELinkType.ctWritingChildren:
					cpp = GenApi_3_3_BELRIREL._ELinkType.ctWritingChildren;
					break;
				case ELinkType.ctInvalidatingChildren:
					cpp = GenApi_3_3_BELRIREL._ELinkType.ctInvalidatingChildren;
					break;
				case ELinkType.ctDependingNodes:
					cpp = GenApi_3_3_BELRIREL._ELinkType.ctDependingNodes;
					break;
				case ELinkType.ctTerminalNodes:
					cpp = GenApi_3_3_BELRIREL._ELinkType.ctTerminalNodes;
					break;
				default:
					cpp = GenApi_3_3_BELRIREL._ELinkType.ctParentNodes;
					break;
			}

			return cpp;
		}

		/// <summary>
		/// Three caching modes map by name, and anything else, the native undefined mode included,
		/// becomes Unknown.
		/// </summary>
		public static ECachingMode FromNativeCachingMode(GenApi_3_3_BELRIREL._ECachingMode cpp)
		{
			ECachingMode cs;

			switch (cpp)
			{
				case GenApi_3_3_BELRIREL._ECachingMode.NoCache:
					cs = ECachingMode.NoCache;
					break;
				case GenApi_3_3_BELRIREL._ECachingMode.WriteThrough:
					cs = ECachingMode.WriteThrough;
					break;
				case GenApi_3_3_BELRIREL._ECachingMode.WriteAround:
					cs = ECachingMode.WriteAround;
					break;
				default:
					cs = ECachingMode.Unknown;
					break;
			}

			return cs;
		}

		/// <summary>
		/// Unknown goes to the native undefined caching mode, which FromNativeCachingMode maps back
		/// to Unknown.
		/// </summary>
		public static GenApi_3_3_BELRIREL._ECachingMode ToNativeCachingMode(ECachingMode cs)
		{
			GenApi_3_3_BELRIREL._ECachingMode cpp;

			switch (cs)
			{
				case ECachingMode.NoCache:
					cpp = GenApi_3_3_BELRIREL._ECachingMode.NoCache;
					break;
				case ECachingMode.WriteThrough:
					cpp = GenApi_3_3_BELRIREL._ECachingMode.WriteThrough;
					break;
				case ECachingMode.WriteAround:
					cpp = GenApi_3_3_BELRIREL._ECachingMode.WriteAround;
					break;
				default:
					cpp = GenApi_3_3_BELRIREL._ECachingMode._UndefinedCachingMode;
					break;
			}

			return cpp;
		}

		/// <summary>
		/// Only No and Yes are matched; every other native value becomes Unknown.
		/// </summary>
		public static EYesNo FromNativeYesNo(GenApi_3_3_BELRIREL._EYesNo cpp)
		{
			EYesNo cs;

			switch (cpp)
			{
				case GenApi_3_3_BELRIREL._EYesNo.No:
					cs = EYesNo.No;
					break;
				case GenApi_3_3_BELRIREL._EYesNo.Yes:
					cs = EYesNo.Yes;
					break;
				default:
					cs = EYesNo.Unknown;
					break;
			}

			return cs;
		}

		/// <summary>
		/// Unknown and unlisted values go to the native undefined yes/no member.
		/// </summary>
		public static GenApi_3_3_BELRIREL._EYesNo ToNativeYesNo(EYesNo cs)
		{
			GenApi_3_3_BELRIREL._EYesNo cpp;

			switch (cs)
			{
				case EYesNo.No:
					cpp = GenApi_3_3_BELRIREL._EYesNo.No;
					break;
				case EYesNo.Yes:
					cpp = GenApi_3_3_BELRIREL._EYesNo.Yes;
					break;
				default:
					cpp = GenApi_3_3_BELRIREL._EYesNo._UndefinedYesNo;
					break;
			}

			return cpp;
		}

		/// <summary>
		/// Four visibility levels map by name; the rest become Unknown.
		/// </summary>
		public static EVisibility FromNativeVisibility(GenApi_3_3_BELRIREL._EVisibility cpp)
		{
			EVisibility cs;

			switch (cpp)
			{
				case GenApi_3_3_BELRIREL._EVisibility.Beginner:
					cs = EVisibility.Beginner;
					break;
				case GenApi_3_3_BELRIREL._EVisibility.Expert:
					cs = EVisibility.Expert;
					break;
				case GenApi_3_3_BELRIREL._EVisibility.Guru:
					cs = EVisibility.Guru;
					break;
				case GenApi_3_3_BELRIREL._EVisibility.Invisible:
					cs = EVisibility.Invisible;
					break;
				default:
					cs = EVisibility.Unknown;
					break;
			}

			return cs;
		}

		/// <summary>
		/// Unlisted managed values, Unknown included, go to the native undefined visibility.
		/// </summary>
		public static GenApi_3_3_BELRIREL._EVisibility ToNativeVisibility(EVisibility cs)
		{
			GenApi_3_3_BELRIREL._EVisibility cpp;

			switch (cs)
			{
				case EVisibility.Beginner:
					cpp = GenApi_3_3_BELRIREL._EVisibility.Beginner;
					break;
				case EVisibility.Expert:
					cpp = GenApi_3_3_BELRIREL._EVisibility.Expert;
					break;
				case EVisibility.Guru:
					cpp = GenApi_3_3_BELRIREL._EVisibility.Guru;
					break;
				case EVisibility.Invisible:
					cpp = GenApi_3_3_BELRIREL._EVisibility.Invisible;
					break;
				default:
					cpp = GenApi_3_3_BELRIREL._EVisibility._UndefinedVisibility;
					break;
			}

			return cpp;
		}

		/// <summary>
		/// Custom and Standard map by name; anything else becomes Unknown.
		/// </summary>
		public static ENameSpace FromNativeNameSpace(GenApi_3_3_BELRIREL._ENameSpace cpp)
		{
			ENameSpace cs;

			switch (cpp)
			{
				case GenApi_3_3_BELRIREL._ENameSpace.Custom:
					cs = ENameSpace.Custom;
					break;
				case GenApi_3_3_BELRIREL._ENameSpace.Standard:
					cs = ENameSpace.Standard;
					break;
				default:
					cs = ENameSpace.Unknown;
					break;
			}

			return cs;
		}

		public static GenApi_3_3_BELRIREL._ENameSpace ToNativeNameSpace(ENameSpace cs)
		{
			GenApi_3_3_BELRIREL._ENameSpace cpp;

			switch (cs)
			{
				case ENameSpace.Custom:
					cpp = GenApi_3_3_BELRIREL._ENameSpace.Custom;
					break;
				case ENameSpace.Standard:
					cpp = GenApi_3_3_BELRIREL._ENameSpace.Standard;
					break;
				default:
					cpp = GenApi_3_3_BELRIREL._ENameSpace._UndefinedNameSpace;
					break;
			}

			return cpp;
		}

		/// <summary>
		/// Base.AccessMode reads through this converter, so a native mode not listed here shows up
		/// as Unknown, which Base treats as available but neither readable nor writable.
		/// </summary>
		public static EAccessMode FromNativeAccessMode(GenApi_3_3_BELRIREL._EAccessMode cpp)
		{
			EAccessMode cs;

			switch (cpp)
			{
				case GenApi_3_3_BELRIREL._EAccessMode.NI:
					cs = EAccessMode.NI;
					break;
				case GenApi_3_3_BELRIREL._EAccessMode.NA:
					cs = EAccessMode.NA;
					break;
				case GenApi_3_3_BELRIREL._EAccessMode.WO:
					cs = EAccessMode.WO;
					break;
				case GenApi_3_3_BELRIREL._EAccessMode.RO:
					cs = EAccessMode.RO;
					break;
				case GenApi_3_3_BELRIREL._EAccessMode.RW:
					cs = EAccessMode.RW;
					break;
				default:
					cs = EAccessMode.Unknown;
					break;
			}

			return cs;
		}

		/// <summary>
		/// Unknown and unlisted values go to the native undefined access mode.
		/// </summary>
		public static GenApi_3_3_BELRIREL._EAccessMode ToNativeAccessMode(EAccessMode cs)
		{
			GenApi_3_3_BELRIREL._EAccessMode cpp;

			switch (cs)
			{
				case EAccessMode.NI:
					cpp = GenApi_3_3_BELRIREL._EAccessMode.NI;
					break;
				case EAccessMode.NA:
					cpp = GenApi_3_3_BELRIREL._EAccessMode.NA;
					break;
				case EAccessMode.WO:
					cpp = GenApi_3_3_BELRIREL._EAccessMode.WO;
					break;
				case EAccessMode.RO:
					cpp = GenApi_3_3_BELRIREL._EAccessMode.RO;
					break;
				case EAccessMode.RW:
					cpp = GenApi_3_3_BELRIREL._EAccessMode.RW;
					break;
				default:
					cpp = GenApi_3_3_BELRIREL._EAccessMode._UndefinedAccesMode;
					break;
			}

			return cpp;
		}

		/// <summary>
		/// Private, so Trans is used only through its static methods.
		/// </summary>
		private Trans()
		{
		}
	}
} /* namespace ArenaNET */
