using devDept.Geometry;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.ImageDatabase;
using PriraTor.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using static PriraTor.AlignmentObjects.AlignmentComponentResults.BitmapInfo;

namespace PriraTor.AlignmentObjects
{
    /// <summary>
    /// Database image store configuration. Holds persisted settings plus non-serialized state
    /// for image database operations.
    /// </summary>
    [Serializable]
    public class ImageDatabaseConfig
    {
        [NonSerialized]
        private AcquisitionSource _source;

        // ------------------------------------------------------------------
        // Non-serialized mutable state
        // ------------------------------------------------------------------
        // Save selected -> causes Current Run data to be saved to the image database.
        [field: NonSerialized]
        internal bool SaveCurrentRunToDatabase { get; set; }

        // Override selected -> causes Current Run data to be replaced with the selected data;
        [field: NonSerialized]
        public bool OverrideSensorsWithDB { get; set; }

        // Override selected -> causes Current Run data to be replaced with the master images;
        [field: NonSerialized]
        public bool OverrideSensorsWithMasterImages { get; set; }

        // Display the master images on the sensors.
        [field: NonSerialized]
        internal bool ShowMasterImages { get; set; }

        // Bot Turns and selects the Check which will generate an additional OnclickSelectedIndexChange event. This event is not needed, as the
        // Source and SaveCurrentRunToDatabase have already been set, so we suppress the event once
        [field: NonSerialized]
        internal bool SuppressSaveModeChanged { get; set; }
        [field: NonSerialized]
        internal bool SuppressNextCycle { get; set; }

        // ------------------------------------------------------------------
        // Serialized fields
        // ------------------------------------------------------------------

        // Whether the playback should include timestamps of the images.
        internal bool ShowTimestamps { get; set; }

        // Whether playback restarts from the beginning when finishing.
        internal bool ContinuousLoop { get; set; }

        public AcquisitionSource Source
        {
            get => _source;
            set
            {
                _source = value;
                if (_source == AcquisitionSource.LiveCamera)
                {
                    OverrideSensorsWithDB = false;
                }
            }
        }

        // Whether the image database settings is on save new images to the database.
        internal ImageDatabaseSaveMode DatabaseSaveMode
        {
            get;
            set;
        } = ImageDatabaseSaveMode.SaveOnFailure;

        /// <summary>
        /// Seconds between automatic playback steps.
        /// </summary>
        internal double PlaybackIntervalSeconds
        {
            get;
            set;
        } = 0.25;

        // Event raised when a database has been loaded. Emits the database file path so
        // subscribers (e.g. the UI main form) can reflect it in console/UI without polling.
        // Subscribers must marshal to the UI thread themselves.
        [field: NonSerialized]
        internal event Action<string> DatabasePathChanged;

        // ==================================================================
        // ApplyAcquisitionSource
        // ==================================================================

        public struct SourceUiOutcome
        {
            public bool Success;
            public string Error;
            public bool SaveModeChanged;
            public ImageDatabaseSaveMode NewMode;
        }

        /// <summary>
        /// Applies the source combo-box outcome to the config for live camera or image database.
        /// Returns a UI outcome for the caller.
        /// </summary>
        public SourceUiOutcome ApplyAcquisitionSource(
            AcquisitionSource source,
            AODatabase db,
            Func<bool> trySetSensorDbOverride,
            Action ClearAllDBOverrides)
        {
            var outcome = new SourceUiOutcome { Success = false, Error = null, SaveModeChanged = false, NewMode = DatabaseSaveMode };

            if (source == AcquisitionSource.ImageDatabase)
            {
                if (db == null && !OverrideSensorsWithMasterImages && !ShowMasterImages)
                {
                    outcome.Error = Resources.NoImageDatabaseLoaded;
                    return outcome;
                }

                Source = AcquisitionSource.ImageDatabase;

                if (!OverrideSensorsWithMasterImages)
                {
                    bool previousOverrideState = OverrideSensorsWithDB;
                    if (trySetSensorDbOverride != null)
                    {
                        OverrideSensorsWithDB = true;
                        if (!trySetSensorDbOverride())
                        {
                            OverrideSensorsWithDB = previousOverrideState;
                            ClearAllDBOverrides?.Invoke();
                        }
                    }
                    else
                    {
                        OverrideSensorsWithDB = false;
                        ClearAllDBOverrides?.Invoke();
                    }
                }

                this.SuppressNextCycle = true;

                outcome.Success = true;
            }
            else
            {
                OverrideSensorsWithDB = false;
                OverrideSensorsWithMasterImages = false;
                ClearAllDBOverrides?.Invoke();

                Source = AcquisitionSource.LiveCamera;
                outcome.Success = true;
            }

            return outcome;
        }

        // ==================================================================
        // ApplySaveMode
        // ==================================================================

        public struct SaveModeUiOutcome
        {
            public ImageDatabaseSaveMode Mode;
            public bool SaveCurrentRunToDatabase;
            public bool UncheckOverrideCheckbox;
            public bool DisableOverrideCheckbox;
        }

        /// <summary>
        /// Applies the save mode change. Returns UI-relevant flags for the caller.
        /// </summary>
        internal SaveModeUiOutcome ApplySaveMode(
            ImageDatabaseSaveMode newMode,
            Action ClearAllDBOverrides)
        {
            DatabaseSaveMode = newMode;
            SaveCurrentRunToDatabase = newMode != ImageDatabaseSaveMode.Never;

            if (newMode != ImageDatabaseSaveMode.Never && OverrideSensorsWithDB)
            {
                OverrideSensorsWithDB = false;
                ClearAllDBOverrides?.Invoke();
                SuppressNextCycle = false;
            }

            return new SaveModeUiOutcome
            {
                Mode = DatabaseSaveMode,
                SaveCurrentRunToDatabase = SaveCurrentRunToDatabase,
                UncheckOverrideCheckbox = newMode != ImageDatabaseSaveMode.Never,
                DisableOverrideCheckbox = newMode != ImageDatabaseSaveMode.Never
            };
        }

        /// <summary>
        /// Whether the config has an active database override.
        /// Returns true when using the image database as source AND either override mode is active.
        /// </summary>
        internal bool InDatabaseOverrideMode =>
            Source == AcquisitionSource.ImageDatabase && (OverrideSensorsWithDB || OverrideSensorsWithMasterImages);

        // ==================================================================
        // AfterRunDatabaseUpdate
        // ==================================================================

        /// <summary>
        /// Handles AO-level log messages, saves the capture via AODatabase, and
        /// queues the entry for background processing.
        /// </summary>
        internal void AfterRunDatabaseUpdate(
            bool detectorFailed,
            AODatabase db,
            IEnumerable<(Guid compId, BitmapInfo info)> bitmapsFromSensors)
        {
            // Exceptions & skips
            if (Source == AcquisitionSource.ImageDatabase)
            {
                AlignmentObject.RaiseLogInfoAsync(
                    Resources.AOImageDatabaseSaveSkippedSourceDatabase);
                return;
            }
            if (InDatabaseOverrideMode)
            {
                AlignmentObject.RaiseLogInfoAsync(
                    Resources.AOImageDatabaseSaveSkippedOverrideEnabled);
                return;
            }

            if (db == null)
            {
                AlignmentObject.RaiseLogWarningAsync(
                    Resources.AOImageDatabaseSaveSkippedNotInitialized);
                return;
            }

            if (DatabaseSaveMode == ImageDatabaseSaveMode.Never)
            {
                AlignmentObject.RaiseLogInfoAsync(string.Format(
                    Resources.AOImageDatabaseSaveSkippedNever, db.DbFilePath));
                return;
            }
            if (!(DatabaseSaveMode == ImageDatabaseSaveMode.Always || (DatabaseSaveMode == ImageDatabaseSaveMode.SaveOnFailure && detectorFailed)))
            {
                AlignmentObject.RaiseLogInfoAsync(string.Format(
                    Resources.AOImageDatabaseSaveSkippedDetectorsPassed, db.DbFilePath));
                return;
            }

            DateTime runTimestamp = DateTime.Now;
            int saved = 0;
            var bitmaps = bitmapsFromSensors;
            if (bitmaps != null)
            {
                foreach (var compBitmapPair in bitmaps)
                {
                    if (compBitmapPair.info != null &&
                        db.AddBitmapInfo(runTimestamp, compBitmapPair.compId, compBitmapPair.info))
                    {
                        saved++;
                    }
                }
            }

            if (saved == 0)
            {
                AlignmentObject.RaiseLogWarningAsync(string.Format(
                    Resources.AOImageDatabaseSaveSkippedNoSensorImage, db.DbFilePath));
                return;
            }

            AlignmentObject.RaiseLogInfoAsync(string.Format(
                Resources.AOImageDatabaseGroupQueued, saved, runTimestamp, db.DbFilePath));
            db.AddEntryToQueue(runTimestamp);
        }

        // ==================================================================
        // OnDatabaseReinitialized
        // ==================================================================

        /// <summary>
        /// Called after the database has been reinitialized. Deactivates DB overrides.
        /// Returns a flag indicating whether the caller should deactivate item-level overrides.
        /// </summary>
        internal DbInitOutcome OnDatabaseReinitialized(AODatabase db, Action clearAllFileOverrides)
        {
            var outcome = new DbInitOutcome { ShouldDeactivateDBOverride = false };

            if (OverrideSensorsWithDB)
            {
                OverrideSensorsWithDB = false;
                clearAllFileOverrides?.Invoke();
                outcome.ShouldDeactivateDBOverride = true;
            }

            return outcome;
        }

        // ==================================================================
        // OnDatabaseLoaded
        // ==================================================================

        /// <summary>
        /// Processes a loaded database (validation, override handling, timestamp population).
        /// Returns a result the caller uses for log messages and UI state.
        /// </summary>
        internal DbLoadOutcome OnDatabaseLoaded(
            AODatabase db,
            Action clearAllFileOverrides)
        {
            var outcome = new DbLoadOutcome
            {
                Success = false,
                Error = null,
                EntryCount = 0,
                ShouldDeactivateDBOverride = false,
                InitialEntry = null,
                EntryTimes = Array.Empty<System.DateTime>(),
                DbPath = null
            };

            if (db == null)
            {
                outcome.Error = "No database provided.";
                return outcome;
            }

            // Validate bitmap presence
            bool hasBitmaps = db.ImageGroupsByTime != null && db.ImageGroupsByTime.Count > 0;
            outcome.EntryCount = hasBitmaps ? db.ImageGroupsByTime.Count : 0;

            // Deactivate DB override when loading a database
            if (OverrideSensorsWithDB)
            {
                OverrideSensorsWithDB = false;
                clearAllFileOverrides?.Invoke();
                outcome.ShouldDeactivateDBOverride = true;
            }

            // Populate current entry and timestamps
            if (hasBitmaps)
            {
                if (!db.ImageGroupsByTime.ContainsKey(db.currDateTime))
                {
                    var firstEntry = db.GetEntryByIndex(0);
                    db.currDateTime = firstEntry;
                }

                outcome.InitialEntry = db.currDateTime;
                outcome.EntryTimes = db.ImageGroupsByTime.Keys
                    .OrderBy(dt => dt)
                    .ToList();
            }

            outcome.Success = true;
            outcome.DbPath = db.DbFilePath;

            // Notify subscribers (UI) the database is loaded and reflect its path.
            DatabasePathChanged?.Invoke(outcome.DbPath);

            return outcome;
        }

        // ==================================================================
        // SetPlaybackInterval
        // ==================================================================

        /// <summary>
        /// Parses and stores the playback interval. Returns the error message via <paramref name="error"/> on failure.
        /// </summary>
        internal bool TrySetPlaybackInterval(string text, out double seconds, out string error)
        {
            error = null;
            seconds = 0;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)
                && !double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out seconds))
            {
                error = Resources.AOImageDatabase_InvalidPlaybackInterval_nan;
                return false;
            }
            if (seconds < 0)
            {
                error = Resources.AOImageDatabase_InvalidPlaybackInterval;
                seconds = 0;
                return false;
            }
            PlaybackIntervalSeconds = seconds;
            return true;
        }
    }
}
