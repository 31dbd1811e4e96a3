/*
 * Stand-in for the vendor's LaserLIB.dll (laser/marking library of the scan controller), built
 * into libLaserLIB.so and linked to the ScanPack stand-in (libScanPack.so), whose controller state
 * it reads. Only the entry points the suite calls.
 */
#include "ScanPack.h"
#include <stdio.h>
#include <string.h>

/* Status word of the named controller: bits as decoded by the callers' flag tables */
spk_rc CheckScanner(const char *name, uint32_t *status)
{
    return spk_stub_status(name, status);
}

/* ---- marking: units, laser and marking configurations (recorded to the open dump file) ---- */

static uint32_t units; /* Units of the PriraTor scanner: 0 meters, 1 inches, 2 millimeters, 3 microns */

typedef struct { float RelSpeed, Energy, Pitch, Frequency, PulseWidth, ResvA, ResvB; } Marker_Config;
typedef struct { float Pitch, Frequency; int32_t PixelCount, Replication;
    float PulseEnergy, Power, PowerAlt, PulseWidth, ResvA, ResvB, ResvC, ResvD; } Raster_Config;
typedef struct { int32_t Mode; float PixelPitch, PixelFreq; int32_t PixelCount, Replication;
    float LinkRate, LinkSettleTC, PulseWidth, ResvA, ResvB, ResvC, ResvD; } Raster_params_type;
typedef struct { float KeyHoleTime, KeyHoleDelay, KeyHoleLaserPower, KeyHolePulseWidth, KeyHolePulseFreq,
    WeldVelocity, WeldLaserPower, WeldPulseFreq, WeldPulseWidth; uint32_t WobbleType;
    float WobbleFreq, WobbleAmplitude, WobbleTimeDelay, WeldLaserPowerAlt; } Weld_Config_Data;
typedef struct { float WeldTime, WeldLaserPower, WeldPulseFreq, WeldPulseWidth; uint32_t WobbleType;
    float WobbleFreq, WobbleAmplitude, WobbleTimeDelay, WeldLaserPowerAlt; } Weld_Point_Config_Data;

spk_rc InitLaserLIB(void) { return SPK_OPERATION_OK; }
spk_rc InitScanner(uint32_t sdh) { return spk_stub_record(sdh, "init"); }

spk_rc SetUnits(uint32_t u)
{
    if (u > 3)
        return SPK_OPERATION_FAILED;
    units = u;
    return SPK_OPERATION_OK;
}

spk_rc GetUnits(uint32_t *u)
{
    *u = units;
    return SPK_OPERATION_OK;
}

spk_rc EnableLaser(uint32_t sdh, uint32_t laser) { return spk_stub_record(sdh, "laser_enable %u", laser); }
spk_rc DisableLaser(uint32_t sdh) { return spk_stub_record(sdh, "laser_disable"); }
spk_rc TurnOnLaser(uint32_t sdh, uint32_t laser) { return spk_stub_record(sdh, "laser_on %u", laser); }
spk_rc TurnOffLaser(uint32_t sdh) { return spk_stub_record(sdh, "laser_off"); }
spk_rc SetCalibrationTable(uint32_t sdh, uint32_t laser) { return spk_stub_record(sdh, "calibration %u", laser); }
spk_rc SetFocusOffset(uint32_t sdh, float offset) { return spk_stub_record(sdh, "focus_offset %g", offset); }

spk_rc ConfigPointsMark(uint32_t sdh, const Marker_Config *c)
{
    return spk_stub_record(sdh, "config_points speed %g energy %g pitch %g", c->RelSpeed, c->Energy, c->Pitch);
}

spk_rc ConfigVectorsMark(uint32_t sdh, const Marker_Config *c)
{
    return spk_stub_record(sdh, "config_vectors speed %g energy %g pitch %g frequency %g pulse_width %g",
        c->RelSpeed, c->Energy, c->Pitch, c->Frequency, c->PulseWidth);
}

spk_rc ConfigVectWeld(uint32_t sdh, const Weld_Config_Data *c)
{
    return spk_stub_record(sdh, "config_weld_vectors velocity %g power %g power_alt %g frequency %g pulse_width %g"
        " keyhole %g %g %g wobble %u %g %g", c->WeldVelocity, c->WeldLaserPower, c->WeldLaserPowerAlt,
        c->WeldPulseFreq, c->WeldPulseWidth, c->KeyHoleTime, c->KeyHoleDelay, c->KeyHoleLaserPower,
        c->WobbleType, c->WobbleFreq, c->WobbleAmplitude);
}

spk_rc ConfigPointWeld(uint32_t sdh, const Weld_Point_Config_Data *c)
{
    return spk_stub_record(sdh, "config_weld_points time %g power %g power_alt %g frequency %g pulse_width %g wobble %u %g %g",
        c->WeldTime, c->WeldLaserPower, c->WeldLaserPowerAlt, c->WeldPulseFreq, c->WeldPulseWidth,
        c->WobbleType, c->WobbleFreq, c->WobbleAmplitude);
}

/* the raster configuration becomes the raster parameters of the head */
spk_rc ConfigRaster(uint32_t sdh, const Raster_Config *c)
{
    Raster_params_type p;
    spk_rc rc = spk_stub_block(sdh, SPK_BLOCK_RASTER, &p, sizeof p, 0);
    if (rc)
        return rc;
    p.PixelPitch = c->Pitch;
    p.PixelFreq = c->Frequency;
    p.PixelCount = c->PixelCount;
    p.Replication = c->Replication;
    p.PulseWidth = c->PulseWidth;
    spk_stub_block(sdh, SPK_BLOCK_RASTER, &p, sizeof p, 1);
    return spk_stub_record(sdh, "config_raster pitch %g frequency %g pixels %d replication %d power %g power_alt %g",
        c->Pitch, c->Frequency, c->PixelCount, c->Replication, c->Power, c->PowerAlt);
}

spk_rc GetRotaryConfig(uint32_t sdh, void *c) { return spk_stub_block(sdh, SPK_BLOCK_ROTARY, c, 44, 0); }
spk_rc SetRotaryConfig(uint32_t sdh, void *c) { return spk_stub_block(sdh, SPK_BLOCK_ROTARY, c, 44, 1); }
spk_rc GetStageOffset(uint32_t sdh, void *p) { return spk_stub_block(sdh, SPK_BLOCK_STAGE_OFFSET, p, 12, 0); }
spk_rc SetStageOffset(uint32_t sdh, void *p) { return spk_stub_block(sdh, SPK_BLOCK_STAGE_OFFSET, p, 12, 1); }

/* ---- laser of a controller: its specification and status ---- */

typedef struct { char Model[80], SN[80]; int32_t Type; float MaxFreqKHz, MinFreqKHz, PulseWidthNs; int32_t Control;
    uint32_t Guide; float MaxPowerW, MinPowerW, MaxPulseEnergyJ, M2, WavelengthNm; uint32_t Interface;
    float MaxDuty, ChargeTime; } Laser_specification_head;
typedef struct { uint32_t Status; float Power; uint32_t InterlockOpen; char Message[80]; } Laser_Status_Record;

/* The stand-in laser of the controller: its serial number is the controller's name */
spk_rc GetLaserType(uint32_t sdh, Laser_specification_head *spec)
{
    const char *name = spk_stub_name(sdh);
    if (!name)
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    snprintf(spec->Model, sizeof spec->Model, "%s", "Stand-in laser");
    snprintf(spec->SN, sizeof spec->SN, "%s", name);
    return SPK_OPERATION_OK;
}

/* Ready, at no power, interlock closed */
spk_rc GetLaserStatus(uint32_t sdh, Laser_Status_Record *status)
{
    if (!spk_stub_name(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    memset(status, 0, sizeof *status);
    snprintf(status->Message, sizeof status->Message, "%s", "Ready");
    return SPK_OPERATION_OK;
}
