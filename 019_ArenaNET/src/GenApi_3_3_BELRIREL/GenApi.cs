using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The native GenApi types the wrapper holds pointers to and converts from (see Common.cs Trans).
namespace GenApi_3_3_BELRIREL
{
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct IBase
	{
		private long _data;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct INodeMap
	{
		private long _data;
	}

	internal enum _EAccessMode
	{
		NI,
		NA,
		WO,
		RO,
		RW,
		_UndefinedAccesMode
	}

	internal enum _ECachingMode
	{
		NoCache,
		WriteThrough,
		WriteAround,
		_UndefinedCachingMode
	}

	internal enum _EDisplayNotation
	{
		fnAutomatic,
		fnFixed,
		fnScientific,
		_UndefinedEDisplayNotation
	}

	internal enum _EIncMode
	{
		noIncrement,
		fixedIncrement,
		listIncrement
	}

	internal enum _EInterfaceType
	{
		intfIValue,
		intfIBase,
		intfIInteger,
		intfIBoolean,
		intfICommand,
		intfIFloat,
		intfIString,
		intfIRegister,
		intfICategory,
		intfIEnumeration,
		intfIEnumEntry,
		intfIPort
	}

	internal enum _ELinkType
	{
		ctParentNodes,
		ctReadingChildren,
		ctWritingChildren,
		ctInvalidatingChildren,
		ctDependingNodes,
		ctTerminalNodes
	}

	internal enum _ENameSpace
	{
		Custom,
		Standard,
		_UndefinedNameSpace
	}

	internal enum _ERepresentation
	{
		Linear,
		Logarithmic,
		Boolean,
		PureNumber,
		HexNumber,
		IPV4Address,
		MACAddress,
		_UndefinedRepresentation
	}

	internal enum _EVisibility
	{
		Beginner,
		Expert,
		Guru,
		Invisible,
		_UndefinedVisibility
	}

	internal enum _EYesNo
	{
		No,
		Yes,
		_UndefinedYesNo
	}
}
