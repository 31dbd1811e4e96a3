/*
 * Defines the serializable base of a node in an alignment graph. Each component keeps an ordered
 * list of input components and a back-linked set of output users, and runs its derived step on a
 * background task once its inputs have run. A run has two phases that share one cancellation
 * source: the primary task first waits for the preload phase, then starts or joins every input's
 * task, waits for all of them, gathers their results and calls the derived execute method. Each
 * phase stamps microsecond start and end times, sets a Pass/Fail status and fires
 * started/completed events. A finished task is kept and handed back as is, so a reset must come
 * before a phase can run again. Equality rests on the Guid, and Clone makes a binary deep copy
 * whose non-serialized run state is rebuilt in OnDeserialization.
 */
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.Components.Sensors;
using PriraTor.AlignmentObjects.DataConverters;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.EVRARIACommon;
using PriraTor.EVRARIACommon.Events;
using PriraTor.EVRARIACommon.Helpers;
using PriraTor.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PriraTor.AlignmentObjects.Components
{
    /// <summary>
    /// Both the binary formatter used by Clone and XML serialization handle this type; fields
    /// marked NonSerialized hold per-run state, which OnDeserialization rebuilds on a copy.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(AlignmentComponentXmlTemplate))]
    public abstract class AlignmentComponent : EVRARIACommonBase, ICloneable, IEquatable<AlignmentComponent>, IDeserializationCallback
    {
        protected const bool SHOULD_RUN_PRELOAD_DEFAULT = false;
        /// <summary>
        /// -1 is the marker for a time that was never stamped; the elapsed-time calculations return
        /// it whenever either end still holds it.
        /// </summary>
        public const int START_END_TIME_DEFAULT = -1;
        /// <summary>
        /// CaughtException goes back to this null value on ClearException, and CaptureException
        /// stores a new exception only while CaughtException still equals it.
        /// </summary>
        private static readonly Exception EXCEPTION_DEFAULT = null;
        protected const AlignmentComponentResultsBase RESULTS_DEFAULT = null;
        /// <summary>
        /// Bounded wait in milliseconds, used when a primary reset comes from the UI and for every
        /// preload reset, so the caller is not held until a stuck task ends.
        /// </summary>
        private const int EXECUTION_RESET_WAIT_MS = 2000;

        #region "      >>>>>>  Parameters  <<<<<<      "

        /// <summary>
        /// Nullable: IsEffectivelyEnabled reads null as enabled, and the constructor starts it at
        /// true.
        /// </summary>
        private bool? isEnabled;

        private string name;

        [DisplayNameLocalizedML(typeof(Resources), "ComponentNameDisplayName")]
        [DescriptionLocalizedML(typeof(Resources), "ComponentNameDescription")]
        [BaseProperty()]
        public string Name
        {
            // While the component is effectively disabled, the stored name goes through
            // NameFormatString, so this getter can differ from the value that was set;
            // DuplicateComponent copies the raw field instead of this getter.
            get => IsEffectivelyEnabled ? name : string.Format(NameFormatString, name);
            set
            {
                // Null, empty or whitespace names throw, and this also applies to both
                // constructors that take a name.
                if (string.IsNullOrWhiteSpace(value))
                {
                    throw new ArgumentException(Resources.ComponentInvalidNameException);
                }
                name = value;
            }
        }
        /// <summary>
        /// Only an explicit false disables; a disabled component's run throws at once, so it is
        /// marked Fail instead of executing.
        /// </summary>
        public bool IsEffectivelyEnabled => !isEnabled.HasValue || isEnabled.Value;
        /// <summary>
        /// Customizable format string of the Name property.
        /// This does not effect the actually setting of the Name property.
        /// </summary>
        public virtual string NameFormatString => Resources.FormatUnset;
        [DisplayNameLocalizedML(typeof(Resources), "ComponentToolDisplayName")]
        [DescriptionLocalizedML(typeof(Resources), "ComponentToolDescription")]
        [BaseProperty()]
        [TypeConverter(typeof(GetSimilarComponentToolsEnumConverter))]
        public AlignmentComponentTools Tool { get; set; }

        [DisplayNameLocalizedML(typeof(Resources), "ComponentAvailableInJobDisplayName")]
        [DescriptionLocalizedML(typeof(Resources), "ComponentAvailableInJobDescription")]
        [BaseProperty()]
        public bool AvailableInJob { get; set; }

        /// <summary>
        /// Used for differentiating component instances.
        /// </summary>
        public Guid Guid { get; private set; }

        /// <summary>
        /// Status is not serialized, so a clone or deserialized copy starts at the default, and the
        /// resets in OnDeserialization then set it to None.
        /// </summary>
        [field: NonSerialized]
        public AlignmentComponentStatus AlignmentComponentStatus { get; private set; }
        /// <summary>
        /// Derived from the stored task: NotStarted when there is none, Completed once it has ended
        /// in any way (a faulted or cancelled task counts too), Started otherwise.
        /// </summary>
        [XmlIgnore()]
        public AlignmentExecutionState ExecutionState => CalculateExecutionState(_executionTask);
        [XmlIgnore()]
        public AlignmentExecutionState PreloadState => CalculateExecutionState(_preloadTask);
        public AlignmentComponentTypes ComponentType { get; protected set; }
        /// <summary>
        /// OnComponentStarted stamps this only while it still holds -1, so the first start of a run
        /// is the one that counts.
        /// </summary>
        [NonSerialized] protected internal long _startTimeUs = START_END_TIME_DEFAULT;
        [NonSerialized] private long _endTimeUs = START_END_TIME_DEFAULT;
        [XmlIgnore()]
        public long StartTimeUs { get => _startTimeUs; private set => _startTimeUs = value; }
        [XmlIgnore()]
        public long EndTimeUs { get => _endTimeUs; private set => _endTimeUs = value; }
        [XmlIgnore()]
        public long ElapsedTimeUs => CalcPrimaryElapsedTime();
        /// <summary>
        /// Unlike the primary start, the preload start is stamped again on every preload start.
        /// </summary>
        [NonSerialized] private long _preloadStartTimeUs = START_END_TIME_DEFAULT;
        [NonSerialized] private long _preloadEndTimeUs = START_END_TIME_DEFAULT;
        [XmlIgnore()]
        public long PreloadStartTimeUs { get => _preloadStartTimeUs; private set => _preloadStartTimeUs = value; }
        [XmlIgnore()]
        public long PreloadEndTimeUs { get => _preloadEndTimeUs; private set => _preloadEndTimeUs = value; }
        [XmlIgnore()]
        public long PreloadElapsedTimeUs => CalcPreloadElapsedTime();

        internal SensorCategories SensorCategory;

        /// <summary>
        /// Inputs in order; during a run, the index of each input matches the index of its result
        /// in _inputResults. The field is null after Dispose, hence the null-conditional accessors.
        /// </summary>
        private OrderedSetReadOnlyCache<AlignmentComponent> _inputComponents;
        public IReadOnlyList<AlignmentComponent> InputComponents => _inputComponents?.ReadOnlyList;
        internal AlignmentObject Parent { get; set; }
        /// <summary>
        /// Back links to the components that list this one as an input.
        /// Register/DeregisterInputComponent keep both sides in step so the graph can be walked in
        /// either direction.
        /// </summary>
        private OrderedSetReadOnlyCache<AlignmentComponent> _outputUsers;
        public IReadOnlyList<AlignmentComponent> OutputUsers => _outputUsers?.ReadOnlyList;
        /// <summary>
        /// Results belong to a single run: they are not serialized, and each reset sets them back
        /// to null.
        /// </summary>
        [NonSerialized] private AlignmentComponentResultsBase _componentResults = RESULTS_DEFAULT;
        public AlignmentComponentResultsBase ComponentResults { get => _componentResults; protected set => _componentResults = value; }
        [NonSerialized] private AlignmentComponentResultsBase _preloadResults = RESULTS_DEFAULT;
        public AlignmentComponentResultsBase PreloadResults { get => _preloadResults; protected set => _preloadResults = value; }
        /// <summary>
        /// Results of the inputs for the current run, one entry per input in InputComponents order;
        /// they are passed to the derived execute methods and feed the process-time calculation.
        /// </summary>
        [NonSerialized] private List<AlignmentComponentResultsBase> _inputResults = new List<AlignmentComponentResultsBase>();
        internal IReadOnlyList<AlignmentComponentResultsBase> InputResults => _inputResults?.AsReadOnly();
        /// <summary>
        /// One source is shared by the primary and the preload phase, so cancelling it for either
        /// phase, or a throwing event handler, stops both; the resets install a fresh source.
        /// </summary>
        [NonSerialized] private CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Token of the current source, given to Task.Run and the derived execute methods, and
        /// refreshed whenever the source is replaced.
        /// </summary>
        [NonSerialized] protected CancellationToken cancellationToken;
        /// <summary>
        /// Reused array for the inputs' tasks, reallocated only when the number of inputs changes.
        /// </summary>
        [NonSerialized] private Task[] _inputTasks = Array.Empty<Task>();
        [NonSerialized] private Task _executionTask;
        protected Task ExecutionTask { get => _executionTask; private set => _executionTask = value; }
        [NonSerialized] private Task _preloadTask;
        protected Task PreloadTask { get => _preloadTask; private set => _preloadTask = value; }
        /// <summary>
        /// When true and input results are already present, a primary run skips running its inputs
        /// and reuses the stored results; the primary reset also keeps them.
        /// </summary>
        [NonSerialized] internal bool ExecuteComponentOnly = false;

        /// <summary>
        /// <para>
        /// When catching errors in try-catch blocks, this <br />
        /// property can help diagnostice issues. <br />
        /// Exception.<br />
        /// </para>
        /// </summary>
        [field: NonSerialized()] public Exception CaughtException { get; protected set; } = EXCEPTION_DEFAULT;
        /// <summary>
        /// Serializes starting and resetting of the primary task; preloadStateLock does the same
        /// for the preload task.
        /// </summary>
        [NonSerialized] private object executionStateLock;
        [NonSerialized] private object preloadStateLock;
        /// <summary>
        /// Cached delegates that Task.Run starts for each phase; they are not serialized, so
        /// OnDeserialization rebuilds them.
        /// </summary>
        [NonSerialized] private Action _primaryExecuteAction;
        [NonSerialized] private Action _preloadExecuteAction;
        public bool CancellationRequested => cancellationTokenSource?.IsCancellationRequested == true;

        /// <summary>
        /// Called from the base constructor and from OnDeserialization, so an override runs before
        /// any derived constructor body and must not depend on it.
        /// </summary>
        protected abstract void SetToolEnum();
        /// <summary>
        /// After this returns, ComponentResults decides Pass or Fail; any exception it throws marks
        /// the component Fail and is captured.
        /// </summary>
        protected abstract void PrimaryExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, CancellationToken cancellationToken);
        protected abstract void PreloadExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, CancellationToken cancellationToken);
        /// <summary>
        /// Checked inside the preload task; returning false skips the whole preload phase,
        /// including its events and the preload of the inputs.
        /// </summary>
        protected abstract bool ShouldRunPreload();
        #endregion

        #region "      >>>>>>  Constructors  <<<<<<      "

        /// <summary>
        /// The two resets at the end need the locks and collections created above, so this order
        /// must stay.
        /// </summary>
        public AlignmentComponent()
        {
            isEnabled = true;
            _inputComponents = new OrderedSetReadOnlyCache<AlignmentComponent>();
            _outputUsers = new OrderedSetReadOnlyCache<AlignmentComponent>();
            _inputResults = new List<AlignmentComponentResultsBase>();
            executionStateLock = new object();
            preloadStateLock = new object();
            // Fresh random identity; the (name, guid) constructor then overwrites it.
            Guid = Guid.NewGuid();
            SetToolEnum();
            SensorCategory = SensorCategories.None;
            _inputTasks = Array.Empty<Task>();
            _primaryExecuteAction = PrimaryExecuteComponentTaskAction;
            _preloadExecuteAction = PreloadExecuteComponentTaskAction;
            // On a new object neither phase is running, so the resets create the cancellation
            // source (primary reset), put all times at -1 and set the status to None.
            ResetComponentPrimaryExecution();
            ResetComponentPreloadExecution();
        }

        public AlignmentComponent(string name) : this() => Name = name;

        /// <summary>
        /// Keeps a known identity, so the new component equals any other that holds the same Guid.
        /// </summary>
        public AlignmentComponent(string name, Guid guid) : this(name) => Guid = guid;

        #endregion "      >>  Constructors  <<      "

        /// <summary>
        /// Pads the input list with placeholders at positions Count to index-1 so a component can
        /// later go at index. Example: Count 1, index 3 adds placeholders 1 and 2; a negative index
        /// or one not above Count adds nothing. Placeholders are added directly, without output
        /// registration.
        /// </summary>
        public void AddPlaceholdersAsNeededForNewComponent(int index)
        {
            if (index < 0)
            {
                return;
            }
            for (int i = _inputComponents.Count; i < index; ++i)
            {
                _inputComponents.Add(new AlignmentComponentPlaceholder(i));
            }
        }

        /// <summary>
        /// Clears only this side; the inputs of those users still point here.
        /// </summary>
        public void ClearOutputUsers() => _outputUsers.Clear();

        /// <summary>
        /// Walks the inputs in order, turning each null slot into a placeholder, and replaces the
        /// first slot holding existingComponent by reference, then stops, so null slots after it
        /// stay. Output-user links of both components are left as they were.
        /// </summary>
        public void SwapInputComponentsAndAddPlaceholdersAsNeeded(AlignmentComponent newComponent, AlignmentComponent existingComponent)
        {
            for (int i = 0; i < _inputComponents.Count; ++i)
            {
                if (_inputComponents[i] == null)
                {
                    _inputComponents[i] = new AlignmentComponentPlaceholder(i);
                }
                else if (ReferenceEquals(_inputComponents[i], existingComponent))
                {
                    _inputComponents[i] = newComponent;
                    return;
                }
            }
        }

        #region "      >>>>>>  Events - Component  <<<<<<      "

        /// <summary>
        /// Lifecycle events are fired through EventHelper.SyncFireDirect from inside the run; since
        /// the backing fields are not serialized, clones and deserialized copies start without
        /// subscribers.
        /// </summary>
        [field: NonSerialized()] public event GenericDelegate<AlignmentComponent> ComponentStarted;
        [field: NonSerialized()] public event GenericDelegate<AlignmentComponent> ComponentCompleted;
        [field: NonSerialized()] public event GenericDelegate<AlignmentComponent> ComponentPreloadStarted;
        [field: NonSerialized()] public event GenericDelegate<AlignmentComponent> ComponentPreloadCompleted;
        /// <summary>
        /// The graphics events go through EventHelper.AsyncFire rather than the synchronous path
        /// used for lifecycle events.
        /// </summary>
        [field: NonSerialized()] internal event GenericDelegate<GraphicsPath, int, Color> ComponentAddGraphics;
        [field: NonSerialized()] internal event GenericDelegate ComponentClearGraphics;


        private void TriggerComponentStarted() => TriggerEvent(ComponentStarted);

        private void TriggerComponentCompleted() => TriggerEvent(ComponentCompleted);

        protected void TriggerComponentPreloadStarted() => TriggerEvent(ComponentPreloadStarted);

        protected void TriggerComponentPreloadCompleted() => TriggerEvent(ComponentPreloadCompleted);

        /// <summary>
        /// A throwing handler does not end the run here: its exception is captured (if none is held
        /// yet) and the shared source is cancelled, so the run stops at its next cancellation
        /// check.
        /// </summary>
        private void TriggerEvent(GenericDelegate<AlignmentComponent> targetEvent)
        {
            try
            {
                EventHelper.SyncFireDirect(targetEvent, this);
            }
            catch (Exception ex)
            {
                CaptureException(ex);
                // Cancels only when a source exists and has not already been cancelled.
                if (cancellationTokenSource?.IsCancellationRequested == false)
                {
                    cancellationTokenSource.Cancel();
                }
            }
        }

        public void TriggerAddGraphicsEvent(GraphicsPath path, int penThickness, Color penColor) => EventHelper.AsyncFire(ComponentAddGraphics, path, penThickness, penColor);

        public void TriggerClearGraphicsEvent() => EventHelper.AsyncFire(ComponentClearGraphics);
        #endregion "      <<<<<<  Events - Component  >>>>>>      "
        /// <summary>
        /// Stamps the start only while it still holds -1, so repeated starts without a reset keep
        /// the first time.
        /// </summary>
        private void OnComponentStarted()
        {
            if (_startTimeUs == START_END_TIME_DEFAULT)
            {
                _startTimeUs = TimeKeeper.GetMicroseconds();
            }
            TriggerComponentStarted();
        }

        public void SetEnabled(bool enabled = true) => IsEnabled = enabled;
        /// <summary>
        /// The setter is private, so SetEnabled is the way to change it from outside.
        /// </summary>
        public bool? IsEnabled { get => isEnabled; private set => isEnabled = value; }


        /// <summary>
        /// Status and end time are settled before the completed event, so its handlers see the
        /// final values.
        /// </summary>
        private void OnComponentEnded()
        {
            ComponentProcessCompleted(ref _endTimeUs, ref _componentResults, ExecutionMode.PrimaryMode);
            TriggerComponentCompleted();
        }

        private void OnPreloadStarted()
        {
            _preloadStartTimeUs = TimeKeeper.GetMicroseconds();
            TriggerComponentPreloadStarted();
        }

        private void OnPreloadCompleted()
        {
            ComponentProcessCompleted(ref _preloadEndTimeUs, ref _preloadResults, ExecutionMode.PreloadMode);
            TriggerComponentPreloadCompleted();
        }

        /// <summary>
        /// Turns the results into a status, then sets the end time from that status, then writes
        /// the timings into the results. With no results the status stays as the run left it. Pass
        /// stamps the end now; Fail puts it back to -1, so the elapsed time reads -1; None leaves
        /// the end unchanged.
        /// </summary>
        private void ComponentProcessCompleted(ref long endTime, ref AlignmentComponentResultsBase results, ExecutionMode executionMode)
        {
            if (results != null)
            {
                if (ComponentType == AlignmentComponentTypes.Detector)
                {
                    // A detector passes only with error code 0 and a Pass detector result; its
                    // results must be DetectorComponentResults, or the cast throws.
                    AlignmentComponentStatus = (int)results.Errorcode == 0 && ((DetectorComponentResults)results).DetectorResults == DetectorResultEnum.Pass ? AlignmentComponentStatus.Pass : AlignmentComponentStatus.Fail;
                }
                else
                {
                    AlignmentComponentStatus = (int)results.Errorcode == 0 ? AlignmentComponentStatus.Pass : AlignmentComponentStatus.Fail;
                }
            }
            switch (AlignmentComponentStatus)
            {
                case AlignmentComponentStatus.Pass:
                    endTime = TimeKeeper.GetMicroseconds();
                    break;
                case AlignmentComponentStatus.Fail:
                    endTime = START_END_TIME_DEFAULT;
                    break;
            }
            // Example: input process times of 400 and 700 µs and an own elapsed time of 300 µs
            // give a component time of 300 and a process time of 1000.
            if (results != null)
            {
                long componentExecutionTimeUs;
                long processExecutionTimeUs;
                switch (executionMode)
                {
                    case ExecutionMode.PreloadMode:
                        componentExecutionTimeUs = CalcPreloadElapsedTime();
                        processExecutionTimeUs = GetPreloadProcessExecutionTimeUs();
                        break;
                    case ExecutionMode.PrimaryMode:
                        componentExecutionTimeUs = CalcPrimaryElapsedTime();
                        processExecutionTimeUs = GetPrimaryProcessExecutionTimeUs();
                        break;
                    default: throw EnumHelper.GetEnumNotHandledException(executionMode);
                }
                results.ComponentExecutionTimeUs = componentExecutionTimeUs;
                results.ProcessExecutionTimeUs = processExecutionTimeUs;
            }
        }

        #region "      >>>>>>  Methods  <<<<<<      "
        /// <summary>
        /// Because equality uses the Guid, a Clone, which keeps the Guid, equals its source, while
        /// DuplicateComponent yields a distinct component.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Check for same reference.
            if (base.Equals(obj))
            {
                return true;
            }
            if (obj is AlignmentComponent alignmentComponent)
            {
                return Equals(alignmentComponent);
            }
            return false;
        }

        public bool Equals(AlignmentComponent other)
        {
            if (other == null)
            {
                return false;
            }
            return this.Guid.Equals(other.Guid);
        }

        /// <summary>
        /// Kept consistent with Equals; as SetGuid replaces the Guid, the hash code of a component
        /// changes with it.
        /// </summary>
        public override int GetHashCode()
        {
            return Guid.GetHashCode();
        }

        internal void SetGuid()
        {
            Guid = Guid.NewGuid();
        }

        /// <summary>
        /// Asks both sets to rebuild their lookup data from their current contents.
        /// </summary>
        internal void RebuildInputOutputMembershipSets()
        {
            _inputComponents?.RebuildMembershipSet();
            _outputUsers?.RebuildMembershipSet();
        }

        public override string ToString() => Name;

        /// <summary>
        /// The binary formatter calls this once the whole graph is restored, and no constructor
        /// runs for such a copy, so it recreates every non-serialized run field and resets both
        /// phases the way the constructor does.
        /// </summary>
        public virtual void OnDeserialization(object sender)
        {
            _inputResults = new List<AlignmentComponentResultsBase>();
            executionStateLock = new object();
            preloadStateLock = new object();
            _inputTasks = Array.Empty<Task>();
            _primaryExecuteAction = PrimaryExecuteComponentTaskAction;
            _preloadExecuteAction = PreloadExecuteComponentTaskAction;
            SetToolEnum();
            ResetComponentPrimaryExecution();
            ResetComponentPreloadExecution();
        }

        /// <summary>
        /// Cancels the shared source if either phase is still running, drops the link sets and
        /// results, disposes only completed tasks, and disposes the source last because the earlier
        /// steps may still call Cancel on it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            PerformDispose(disposing, () =>
            {
                if (ExecutionTask?.IsCompleted == false || ExecutionState == AlignmentExecutionState.Started)
                {
                    cancellationTokenSource?.Cancel();
                }
                if (PreloadTask?.IsCompleted == false || PreloadState == AlignmentExecutionState.Started)
                {
                    cancellationTokenSource?.Cancel();
                }
                this.DisposeAndNull(ref _inputComponents);    // Do NOT take ownership of input components.
                this.DisposeAndNull(ref _outputUsers);  // Do NOT take ownership of output components.
                ComponentResults = null;
                PreloadResults = null;
                this.ClearAndNull(ref _inputResults, true);
                // Task.Dispose throws for a task that has not completed, hence the checks before
                // each task is disposed.
                if (_executionTask?.IsCompleted == true)
                {
                    this.DisposeAndNull(ref _executionTask);
                }
                if (_preloadTask?.IsCompleted == true)
                {
                    this.DisposeAndNull(ref _preloadTask);
                }
                executionStateLock = null;
                this.DisposeAndNull(ref cancellationTokenSource);   // Must invoke last.
            },
            () => base.Dispose(disposing), null);
        }

        /// <summary>
        /// Deep copy.
        /// </summary>
        /// <returns>AlignmentComponent</returns>
        public virtual object Clone()
        {
            // Serializes everything reachable through serialized fields, so input components,
            // output users and Parent are copied along, and the Guid is kept; the run state of
            // each copy comes back fresh through OnDeserialization.
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, this);
                ms.Position = 0;
                return (AlignmentComponent)(formatter.Deserialize(ms));
            }
        }

        /// <summary>
        /// Example: a task that faulted or was cancelled still yields Completed.
        /// </summary>
        private static AlignmentExecutionState CalculateExecutionState(Task task)
        {
            if (task == null)
            {
                return AlignmentExecutionState.NotStarted;
            }
            if (task.IsCompleted)
            {
                return AlignmentExecutionState.Completed;
            }
            return AlignmentExecutionState.Started;
        }

        private long CalcPreloadElapsedTime() => CalcElapsedTime(_preloadStartTimeUs, _preloadEndTimeUs);
        private long CalcPrimaryElapsedTime() => CalcElapsedTime(_startTimeUs, _endTimeUs);

        /// <summary>
        /// Calculate the elapsed time for the pass offset checks.
        /// </summary>
        private long CalcElapsedTime(long startTime, long endTime)
        {
            // Example: start 1000 and end 1500 give 500, and a camera sensor with 200 µs of
            // excluded downtime gives 300; if either stamp is -1, the result is -1.
            if (startTime == START_END_TIME_DEFAULT || endTime == START_END_TIME_DEFAULT)
            {
                return START_END_TIME_DEFAULT;
            }
            long elapsedTime = endTime - startTime;
            if (this is ICameraSensor sensor)
            {
                elapsedTime -= sensor.ExcludedDowntimeUs;
            }
            return elapsedTime;
        }


        /// <summary>
        /// <para>
        /// Virtual method invoked via AreRequiredTransformsReady(), to be <br />
        /// refined by the caller classes that require a transform <br />
        /// be registered. For example, CognexCalFixCameraSensor <br />
        /// registers the transforms within the Parent class instance <br />
        /// AlignmentBoat and those componets manipulating the robot <br />
        /// position, such as the AlignmentComponentGageSealOffset <br />
        /// instance.<br />
        /// </para>
        /// </summary>
        protected virtual bool IsReferenceOffsetReady() => true;
        /// <summary>
        /// <para>
        /// Virtual function to be refined by the caller classes <br />
        /// that require a transform be registered. This is recursive <br />
        /// such that multiple levels of inheritance can be validated. <br />
        /// </para>
        /// </summary>
        /// <returns>True - Reference Offset is Ready. False - Not Ready</returns>
        public bool AreRequiredTransformsReady()
        {
            // Depth-first over the input graph; stops at the first component, this one or any
            // input reached, that is not ready.
            if (!IsReferenceOffsetReady())
            {
                return false;
            }
            foreach (AlignmentComponent component in InputComponents)
            {
                if (!component.AreRequiredTransformsReady())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// These need to be regsitered bidirectionally due to graphVisualization and graphSearches.
        /// </summary>
        public bool RegisterInputComponent(AlignmentComponent alignmentComponent)
        {
            // Throws on null. Adds the component to this input list, and only when the add
            // succeeds registers this as one of its output users, so a repeated add changes
            // neither side.
            NullCheckHelper.ThrowIfNullArg(alignmentComponent);
            bool success = _inputComponents.Add(alignmentComponent);
            if (success)
            {
                alignmentComponent.RegisterOutputComponent(this);
            }
            return success;
        }

        public bool DeregisterInputComponent(AlignmentComponent alignmentComponent, bool forceOutputDeregistration = false)
        {
            NullCheckHelper.ThrowIfNullArg(alignmentComponent);
            // The back link is removed when the input was found, or in every case when
            // forceOutputDeregistration is set, which also clears a link that exists on only one
            // side.
            bool? success = _inputComponents.Remove(alignmentComponent);
            if (success == true || forceOutputDeregistration)
            {
                alignmentComponent.DeregisterOutputComponent(this);
            }
            return success == true;
        }

        public bool ReplaceComponent(AlignmentComponent existingInputComponent, AlignmentComponent selectedInputComponent)
        {
            NullCheckHelper.ThrowIfNullArg(selectedInputComponent);
            // On success the old input loses its back link and the new one gains it;
            // existingInputComponent is not null-checked and is used only after a successful
            // replace.
            bool success = _inputComponents.Replace(existingInputComponent, selectedInputComponent);
            if (success)
            {
                existingInputComponent.DeregisterOutputComponent(this);
                selectedInputComponent.RegisterOutputComponent(this);
            }
            return success;
        }

        /// <summary>
        /// Returns true at once when target is this component or already one of its inputs.
        /// Otherwise target is registered as an input for the length of the graph check and always
        /// deregistered in finally, even when the check throws.
        /// </summary>
        public bool CheckCircularDependency(AlignmentComponent target)
        {
            NullCheckHelper.ThrowIfNullArg(target);
            if (Equals(target))
            {
                return true;
            }
            if (InputComponents.Contains(target))
            {
                return true;
            }
            try
            {
                RegisterInputComponent(target);
                return CheckCircularDependency();
            }
            finally
            {
                DeregisterInputComponent(target);
            }
        }

        public bool CheckCircularDependency() => CircularDependencyHelper.CheckForCircularDependency(this);

        /// <summary>
        /// Under the primary lock: if the phase is running, cancels the shared source and waits
        /// (2000 ms when fromUI, otherwise until the task ends), then installs a new source and
        /// clears times, status, task, results and the captured exception. Clearing the task lets
        /// the next ComponentExecutePrimary start a new run.
        /// </summary>
        public virtual void ResetComponentPrimaryExecution(bool fromUI = false)
        {
            lock (executionStateLock)
            {
                if (ExecutionState == AlignmentExecutionState.Started)
                {
                    cancellationTokenSource?.Cancel();
                    if (fromUI)
                    {
                        ExecutionTask?.Wait(EXECUTION_RESET_WAIT_MS);
                    }
                    else
                    {
                        ExecutionTask?.Wait();
                    }
                }
                ResetCancellationTokenSource();
                StartTimeUs = START_END_TIME_DEFAULT;
                EndTimeUs = START_END_TIME_DEFAULT;
                AlignmentComponentStatus = AlignmentComponentStatus.None;
                ExecutionTask = null;
                ComponentResults = RESULTS_DEFAULT;
                // Input results survive the reset when ExecuteComponentOnly is set, so the next
                // primary run can reuse them.
                if (_inputResults != null && !ExecuteComponentOnly)
                {
                    _inputResults.Clear();
                }
                ClearException();
            }
        }

        /// <summary>
        /// Works like the primary reset for the preload phase, but it always waits at most 2000 ms,
        /// keeps the current source, clears the input results whatever ExecuteComponentOnly says,
        /// and also sets the shared status to None.
        /// </summary>
        public virtual void ResetComponentPreloadExecution()
        {
            lock (preloadStateLock)
            {
                if (PreloadState == AlignmentExecutionState.Started)
                {
                    cancellationTokenSource?.Cancel();
                    PreloadTask?.Wait(EXECUTION_RESET_WAIT_MS);

                }
                PreloadStartTimeUs = START_END_TIME_DEFAULT;
                PreloadEndTimeUs = START_END_TIME_DEFAULT;
                AlignmentComponentStatus = AlignmentComponentStatus.None;
                PreloadTask = null;
                PreloadResults = RESULTS_DEFAULT;
                _inputResults.Clear();
                ClearException();
            }
        }

        /// <summary>
        /// Resets only the direct inputs that share this Parent, one level deep and with their
        /// non-recursive reset, then resets this component; inputs with another parent keep their
        /// runs and results.
        /// </summary>
        public virtual void RecursiveResetComponentPrimaryExecution(bool fromUi = false)
        {
            foreach (AlignmentComponent input in InputComponents)
            {
                if (input.Parent == Parent)
                {
                    input.ResetComponentPrimaryExecution(fromUi);
                }
            }
            ResetComponentPrimaryExecution(fromUi);
        }

        public void ClearException() => CaughtException = EXCEPTION_DEFAULT;


        /// <summary>
        /// Deep copy the component with a asssigned Guid.
        /// Use this when copying components within a AlignmentObject and combining graphs.
        /// </summary>
        public virtual AlignmentComponent DuplicateComponent()
        {
            // Clone also copies the inputs, so the copy's input set is then replaced by a set over
            // this component's own inputs, each of which lists the copy as an output user; the
            // copy gets a new Guid and starts with no output users.
            AlignmentComponent component = (AlignmentComponent)(Clone());
            component.Name = name;
            component.Guid = Guid.NewGuid();
            if (InputComponents != null)
            {
                component._inputComponents = new OrderedSetReadOnlyCache<AlignmentComponent>(InputComponents);
            }
            foreach (AlignmentComponent inputComponent in component.InputComponents)
            {
                inputComponent.RegisterOutputComponent(component);
            }
            component._outputUsers.Clear();
            component.executionStateLock = new object();
            component.preloadStateLock = new object();
            component._inputResults = new List<AlignmentComponentResultsBase>();
            return component;
        }

        /// <summary>
        /// Component owners not reliably calling dispose on component so use this as a lazy dispose to avoid deadlocks.
        /// </summary>
        public void DeleteComponent()
        {
            if (InputComponents != null)
            {
                // Snapshots each list with ToList because every deregistration edits the list
                // being walked. Links are removed both ways: this from its inputs' users, and this
                // from its users' inputs.
                InputComponents.ToList().ForEach(c => DeregisterInputComponent(c));
            }
            if (OutputUsers != null)
            {
                OutputUsers.ToList().ForEach(c => c.DeregisterInputComponent(this));
            }
        }

        /// <summary>
        /// Adds the back link only; the input-side methods call it so both directions stay paired.
        /// </summary>
        protected bool RegisterOutputComponent(AlignmentComponent alignmentComponent)
        {
            NullCheckHelper.ThrowIfNullArg(alignmentComponent);
            return _outputUsers.Add(alignmentComponent);
        }

        protected bool DeregisterOutputComponent(AlignmentComponent alignmentComponent)
        {
            NullCheckHelper.ThrowIfNullArg(alignmentComponent);
            // After Dispose the set is null, and removal then counts as done.
            if (_outputUsers == null)
            {
                return true;
            }
            return _outputUsers.Remove(alignmentComponent);
        }

        /// <summary>
        /// Disposes the old source before creating a new one and refreshes the token field; since
        /// the source is shared, both phases get the new one.
        /// </summary>
        internal void ResetCancellationTokenSource()
        {
            cancellationTokenSource?.Dispose();
            cancellationTokenSource = new CancellationTokenSource();
            cancellationToken = cancellationTokenSource.Token;
        }

        /// <summary>
        /// Keeps the first exception of a run until ClearException; later ones are dropped.
        /// </summary>
        protected void CaptureException(Exception newException)
        {
            if (CaughtException == EXCEPTION_DEFAULT)
            {
                CaughtException = newException;
            }
        }

        private long GetPrimaryProcessExecutionTimeUs() => GetProcessExecutionTimeUs(ExecutionMode.PrimaryMode);
        private long GetPreloadProcessExecutionTimeUs() => GetProcessExecutionTimeUs(ExecutionMode.PreloadMode);

        /// <summary>
        /// Process time is the longest process time among the inputs' results, with a null result
        /// counting as 0, plus this phase's own elapsed time, which gives the length of the slowest
        /// chain of components up to this one.
        /// </summary>
        private long GetProcessExecutionTimeUs(ExecutionMode executionMode)
        {
            long maxProcessExecutionTimeUs = 0;
            for (int i = 0; i < _inputResults.Count; ++i)
            {
                long inputComponentProcessExecutionTimeUs = _inputResults[i]?.ProcessExecutionTimeUs ?? 0;
                if (inputComponentProcessExecutionTimeUs > maxProcessExecutionTimeUs)
                {
                    maxProcessExecutionTimeUs = inputComponentProcessExecutionTimeUs;
                }
            }
            long executionTimeUs = maxProcessExecutionTimeUs;
            switch (executionMode)
            {
                case ExecutionMode.PreloadMode:
                    executionTimeUs += PreloadElapsedTimeUs;
                    break;
                case ExecutionMode.PrimaryMode:
                    executionTimeUs += ElapsedTimeUs;
                    break;
                default: throw EnumHelper.GetEnumNotHandledException(executionMode);
            }
            return executionTimeUs;
        }

        internal void CancelExecution() => cancellationTokenSource?.Cancel();

        /// <summary>
        /// Under the lock for the phase: if no task is stored, installs a fresh source and starts
        /// the phase action with Task.Run. Otherwise the stored task, running or finished, is
        /// returned, so concurrent callers share one run. The task is passed by ref so the new task
        /// is stored in the field itself.
        /// </summary>
        private Task RunComponentVariableProcess(ExecutionMode executionMode, object executionStateLock, ref Task executionTask)
        {
            lock (executionStateLock)
            {
                var executionState = CalculateExecutionState(executionTask);
                if (executionState == AlignmentExecutionState.NotStarted && CancellationRequested)
                {
                    ResetCancellationTokenSource();
                }
                if (executionState == AlignmentExecutionState.NotStarted && executionTask == null)
                {
                    ResetCancellationTokenSource();
                    Action action;
                    switch (executionMode)
                    {
                        case ExecutionMode.PreloadMode: action = _preloadExecuteAction; break;
                        case ExecutionMode.PrimaryMode: action = _primaryExecuteAction; break;
                        default: throw EnumHelper.GetEnumNotHandledException(executionMode);
                    }
                    // With the token passed, a run cancelled before it is scheduled never starts,
                    // and its task ends cancelled.
                    executionTask = Task.Run(action, cancellationToken);

                }
            }
            return executionTask;
        }

        /// <summary>
        /// Called by outside callers and by the primary task, which waits on it before doing the
        /// primary work; the preload lock keeps preload starts apart from primary starts.
        /// </summary>
        internal Task ComponentExecutePreload()
        {
            ThrowIfDisposed();
            return RunComponentVariableProcess(ExecutionMode.PreloadMode, preloadStateLock, ref _preloadTask);
        }

        /// <summary>
        /// Entry point for executing an AlignmentComponent.
        /// </summary>
        internal Task ComponentExecutePrimary()
        {
            ThrowIfDisposed();
            return RunComponentVariableProcess(ExecutionMode.PrimaryMode, executionStateLock, ref _executionTask);
        }

        /// <summary>
        /// One run of either phase. A primary run first blocks on the preload phase, starting it if
        /// needed. Unless ExecuteComponentOnly holds stored results, it runs every input in the
        /// same phase and gathers their results, then fires the start event, calls the derived
        /// method and sets Pass or Fail. Any exception, including cancellation or a disabled
        /// component, marks the run Fail and is captured, and the finally fires the end event
        /// unless preload was skipped.
        /// </summary>
        private void ExecuteComponentTaskAction(ExecutionMode executionMode)
        {
            bool runExecutionModeFinally = true;
            try
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (!IsEffectivelyEnabled)
                {
                    throw new Exception("Component has been disabled.");
                }

                // NOTE: This needs to be run all the way to the end no matter what so OnComponentEnded is triggered. Otherwise, OnComponentEnded or OnComponentPreloadEnded will not be called.
                switch (executionMode)
                {
                    // GetResult blocks this pool thread until the preload task has ended.
                    case ExecutionMode.PrimaryMode: ComponentExecutePreload().GetAwaiter().GetResult(); runExecutionModeFinally = true; break;
                    case ExecutionMode.PreloadMode: runExecutionModeFinally = ShouldRunPreload(); break;
                    default: throw EnumHelper.GetEnumNotHandledException(executionMode);
                }

                if (runExecutionModeFinally)
                {
                    if (!ExecuteComponentOnly || InputResults.Count == 0)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        if (!RunAllInputComponents(executionMode))
                        {
                            // An input that did not pass stops this run before its start event,
                            // with status None; the finally still fires the end event.
                            AlignmentComponentStatus = AlignmentComponentStatus.None;
                            return;
                        }
                        cancellationToken.ThrowIfCancellationRequested();
                        CollectInputComponentResults();
                        if (executionMode == ExecutionMode.PreloadMode)
                        {
                            // For preload, each collected primary result is swapped for the
                            // preload result of the input at the same index, which relies on one
                            // entry per input.
                            for (int i = 0; i < _inputResults.Count; ++i)
                            {
                                lock (InputComponents[i])
                                {
                                    _inputResults[i] = InputComponents[i].PreloadResults;
                                }
                            }
                        }
                    }

                    cancellationToken.ThrowIfCancellationRequested();
                    switch (executionMode)
                    {
                        case ExecutionMode.PrimaryMode: OnComponentStarted(); break;
                        case ExecutionMode.PreloadMode: OnPreloadStarted(); break;
                        default: throw EnumHelper.GetEnumNotHandledException(executionMode);
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                    switch (executionMode)
                    {
                        case ExecutionMode.PrimaryMode: PrimaryExecutionVarientSpecific(InputResults, cancellationToken); break;
                        case ExecutionMode.PreloadMode: PreloadExecutionVarientSpecific(InputResults, cancellationToken); break;
                        default: throw EnumHelper.GetEnumNotHandledException(executionMode);
                    }

                    // In both modes the outcome is read from ComponentResults: Fail only when it
                    // is set and in a failure condition, so a null result counts as Pass.
                    if (ComponentResults != null && ComponentResults.IsInFailureCondition)
                    {
                        AlignmentComponentStatus = AlignmentComponentStatus.Fail;
                    }
                    else
                    {
                        AlignmentComponentStatus = AlignmentComponentStatus.Pass;
                    }
                }
            }
            catch (Exception ex)
            {
                // Also reached by OperationCanceledException from the token checks and by a failed
                // input task surfacing through Task.WaitAll.
                AlignmentComponentStatus = AlignmentComponentStatus.Fail;
                CaptureException(ex);
            }
            finally
            {
                if (runExecutionModeFinally)
                {
                    switch (executionMode)
                    {
                        case ExecutionMode.PrimaryMode: OnComponentEnded(); break;
                        case ExecutionMode.PreloadMode: OnPreloadCompleted(); break;
                        default: throw EnumHelper.GetEnumNotHandledException(executionMode);
                    }
                }
            }
        }

        private void PrimaryExecuteComponentTaskAction() => ExecuteComponentTaskAction(ExecutionMode.PrimaryMode);
        private void PreloadExecuteComponentTaskAction() => ExecuteComponentTaskAction(ExecutionMode.PreloadMode);

        /// <summary>
        /// Starts or joins each input's task for this phase, waits for all of them, and returns
        /// whether every input ended Pass. Inputs with another Parent that have already started are
        /// joined without locking them; every other input is started or joined under a lock on the
        /// input object, the same monitor used when its results are read.
        /// </summary>
        private bool RunAllInputComponents(ExecutionMode executionMode)
        {
            int inputCount = InputComponents.Count;
            if (_inputTasks == null || _inputTasks.Length != inputCount)
            {
                _inputTasks = inputCount > 0 ? new Task[inputCount] : Array.Empty<Task>();
            }
            int taskIndex = 0;
            _inputResults.Clear();
            foreach (AlignmentComponent inputComponent in InputComponents)
            {
                if (inputComponent.Parent != Parent)
                {
                    if (executionMode == ExecutionMode.PrimaryMode && inputComponent.ExecutionState != AlignmentExecutionState.NotStarted)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        _inputTasks[taskIndex++] = inputComponent.ComponentExecutePrimary();
                        continue;
                    }

                    if (executionMode == ExecutionMode.PreloadMode && inputComponent.PreloadState != AlignmentExecutionState.NotStarted)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        _inputTasks[taskIndex++] = inputComponent.ComponentExecutePreload();
                        continue;
                    }
                }
                cancellationToken.ThrowIfCancellationRequested();
                lock (inputComponent)
                {
                    switch (executionMode)
                    {
                        case ExecutionMode.PreloadMode: _inputTasks[taskIndex++] = inputComponent.ComponentExecutePreload(); break;
                        case ExecutionMode.PrimaryMode: _inputTasks[taskIndex++] = inputComponent.ComponentExecutePrimary(); break;
                        default: throw EnumHelper.GetEnumNotHandledException(executionMode);
                    }
                }
            }
            if (taskIndex > 0)
            {
                // WaitAll with the token throws when the token is cancelled, and throws an
                // AggregateException when any input task faulted or was cancelled.
                Task.WaitAll(_inputTasks, cancellationToken);
            }
            cancellationToken.ThrowIfCancellationRequested();
            // Status is checked after waiting, so an input that ended without throwing but did not
            // pass also stops this component.
            return CheckAllComponentsPassed(InputComponents);
        }

        /// <summary>
        /// An empty input list counts as all passed.
        /// </summary>
        private static bool CheckAllComponentsPassed(IEnumerable<AlignmentComponent> targetComponents)
        {
            foreach (AlignmentComponent inputComponent in targetComponents)
            {
                if (inputComponent.AlignmentComponentStatus != AlignmentComponentStatus.Pass)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds one entry per input, in order, reading each primary result under that input's
        /// lock; on cancellation the partial list is cleared before the throw, so no half-filled
        /// list is left.
        /// </summary>
        private List<AlignmentComponentResultsBase> CollectInputComponentResults()
        {
            _inputResults.Clear();
            foreach (AlignmentComponent inputComponent in InputComponents)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    _inputResults.Clear();
                    cancellationToken.ThrowIfCancellationRequested();
                }
                lock (inputComponent)
                {
                    _inputResults.Add(inputComponent.ComponentResults);
                }
            }
            return _inputResults;
        }

        /// <summary>
        /// The base returns false; derived types can override it.
        /// </summary>
        internal virtual bool PrepareColdStart() => false;
        #endregion
    }
}
