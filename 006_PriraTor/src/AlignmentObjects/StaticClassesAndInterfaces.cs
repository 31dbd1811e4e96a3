/*
 * Gathers small shared types used around alignment execution. A completion flag is turned into an
 * awaitable task, and plain statistics holders group min, max, average and standard deviation. The
 * bindable string and transform items raise change events that carry their Index minus 1 as text
 * instead of a property name. The transform also pairs its value with a volatile state that other
 * threads can spin on until it becomes valid. The localized attribute classes resolve their text
 * through the first static non-public ResourceManager property of a provider type, and fall back
 * to the key itself.
 */
using devDept.Geometry;
using PriraTor.EVRARIACommon.Localization;
using ScanPackHelper;
using System;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using static PriraTor.AlignmentObjects.HelperClasses.HelperMethods;

namespace PriraTor.AlignmentObjects
{
    /// <summary>
    /// One-shot completion signal. The task completes the first time State is set to Completed and
    /// then stays completed, so later state changes cannot reset it.
    /// </summary>
    public class WaitForExecutionComplete
    {
        private readonly TaskCompletionSource<bool> _tcs = new TaskCompletionSource<bool>();

        private AlignmentExecutionState _state;
        /// <summary>
        /// Only Completed touches the task; any other state is just stored.
        /// </summary>
        public AlignmentExecutionState State
        {
            get => _state;
            set
            {
                _state = value;
                if (_state == AlignmentExecutionState.Completed)
                {
                    // TrySetResult is used instead of SetResult so that setting Completed a second
                    // time does not throw.
                    _tcs.TrySetResult(true);
                }
            }
        }

        /// <summary>
        /// Returns at once if Completed was already set; otherwise it waits with no timeout and no
        /// cancellation.
        /// </summary>
        public async Task WaitForStateAsync()
        {
            await _tcs.Task;
        }
    }

    /// <summary>
    /// Statistical analysis of alignment run results.
    /// </summary>
    public class StatisticalAnalysis
    {
        /// <summary>
        /// Time is kept as one more element beside the three position and three rotation axes, and
        /// each element holds the same four statistics.
        /// </summary>
        public StatisticalAnalysisElement Time { get; set; }
        public StatisticalAnalysisElement XPosition { get; set; }
        public StatisticalAnalysisElement YPosition { get; set; }
        public StatisticalAnalysisElement ZPosition { get; set; }
        public StatisticalAnalysisElement XRotation { get; set; }
        public StatisticalAnalysisElement YRotation { get; set; }
        public StatisticalAnalysisElement ZRotation { get; set; }
    }

    public class StatisticalAnalysisElement
    {
        public double Min { get; set; }
        public double Max { get; set; }
        public double Average { get; set; }
        public double StandardDeviation { get; set; }
    }

    /// <summary>
    /// Named string slot. Value changes raise PropertyChanged and Name changes raise NameChanged,
    /// and each event carries Index minus 1 as its text, so Index 3 sends "2".
    /// </summary>
    [Serializable]
    public class BindableString : INotifyPropertyChanged
    {
        [ReadOnly(true)]
        public int Index { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangedEventHandler NameChanged;

        /// <summary>
        /// Both start as empty strings rather than null.
        /// </summary>
        private string _value = "";
        private string _name = "";

        public string Name
        {
            get => _name;
            set
            {
                // NameChanged is raised even when the new name equals the old one.
                _name = value;
                OnNameChanged();
            }
        }

        public string Value
        {
            get => _value;
            set
            {
                _value = value;
                OnPropertyChanged();
            }
        }

        private void OnPropertyChanged()
        {
            // A subscriber reading PropertyName gets the position text, not the word Value.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((Index - 1).ToString()));
        }

        private void OnNameChanged()
        {
            NameChanged?.Invoke(this, new PropertyChangedEventArgs((Index - 1).ToString()));
        }
    }

    /// <summary>
    /// External strings (transforms) that can be named and provide access to calculated
    /// ScanPack strings for DLL execution.
    /// </summary>
    [Serializable]
    public class BindableTransform : INotifyPropertyChanged
    {
        /// <summary>
        /// Only the diagonal is set; every other field keeps its default of zero, which gives the
        /// identity. It serves as the start value and as the result on every failed wait.
        /// </summary>
        internal static readonly Xform_3d_type IDENTITY_TRANSFORM = new Xform_3d_type
        {
            Xx = 1f,
            Yy = 1f,
            Zz = 1f
        };

        /// <summary>
        /// A timeout of this value makes TryWaitAndGetValue wait with no time limit.
        /// </summary>
        private const int NO_TIMEOUT = -1;
        /// <summary>
        /// Marked volatile so that a thread spinning in TryWaitAndGetValue sees state changes made
        /// on another thread.
        /// </summary>
        private volatile TransformStates _state;

        /// <summary>
        /// Global static array of transforms.
        /// Updated during DLL program execution.
        /// </summary>
        public static BindableTransform[] Transforms { get; set; }

        [ReadOnly(true)]
        public int Index { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangedEventHandler NameChanged;
        public event PropertyChangedEventHandler StateChanged;

        /// <summary>
        /// The value starts as identity, and the execution time stays at -1 until
        /// SetParentExecutionTime is called.
        /// </summary>
        private Xform_3d_type _value = IDENTITY_TRANSFORM;
        private string _name = "";
        private double _executionTime = -1;

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnNameChanged();
            }
        }

        /// <summary>
        /// Left out of XML and of the property grid; only SetValueAndState changes it.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public Xform_3d_type Value
        {
            get => _value;
            private set => _value = value;
        }

        /// <summary>
        /// The overall alignment execution time (in msec) when transform was calculated
        /// (measured from the start of the overall alignment routine).
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public double ParentExecutionTime
        {
            get => _executionTime;
            private set => _executionTime = value;
        }

        /// <summary>
        /// The parent, if any, associated with this transform.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public AlignmentObject Parent { get; set; }

        /// <summary>
        /// The elapsed time (in msec, Header: The elapsed time (in msec) for a scanner SetPos call
        /// NA: 0, Valid - to inactive: ScannerSetTime, Invalid - to inactive: 0, Valid - to valid: 0)
        /// </summary>
        public float ScannerSetTime { get; set; }

        /// <summary>
        /// Changed only through SetValueAndState and SetState, and both raise StateChanged
        /// afterwards.
        /// </summary>
        [XmlIgnore]
        public TransformStates State
        {
            get => _state;
            private set => _state = value;
        }

        private void OnPropertyChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((Index - 1).ToString()));
        }

        private void OnNameChanged()
        {
            NameChanged?.Invoke(this, new PropertyChangedEventArgs((Index - 1).ToString()));
        }

        private void OnStateChanged()
        {
            StateChanged?.Invoke(this, new PropertyChangedEventArgs((Index - 1).ToString()));
        }

        /// <summary>
        /// Sets the value and the state.
        /// </summary>
        public void SetValueAndState(Xform_3d_type xform, TransformStates state)
        {
            // Value is stored before State, so a waiter that sees the new volatile state also sees
            // the new value. PropertyChanged then fires before StateChanged.
            Value = xform;
            State = state;
            OnPropertyChanged();
            OnStateChanged();
        }

        /// <summary>
        /// Sets only the state.
        /// </summary>
        public void SetState(TransformStates state)
        {
            State = state;
            OnStateChanged();
        }

        internal void SetParentExecutionTime(double executionTime)
        {
            ParentExecutionTime = executionTime;
        }

        /// <summary>
        /// Attempts to get the stored value if state is valid.
        /// The timeout in ms: -1 means wait until state is Valid; 0 = do not wait; n: wait for n ms.
        /// </summary>
        public bool TryWaitAndGetValue(out Xform_3d_type result, int timeout = NO_TIMEOUT, CancellationToken cancellationToken = default)
        {
            // Identity is what the out parameter holds on every false return.
            result = IDENTITY_TRANSFORM;

            System.Diagnostics.Stopwatch timer = null;
            bool canCancel = cancellationToken.CanBeCanceled;

            // A negative timeout leaves timer null, so only a state change or cancellation ends
            // the loop. The check is strictly greater than, so a timeout of 0 still spins until at
            // least one whole millisecond has passed.
            if (timeout >= 0)
            {
                timer = System.Diagnostics.Stopwatch.StartNew();
            }

            // SpinOnce spins briefly at first and then yields the thread, so a long wait does not
            // hold a core at full load.
            var spinner = new SpinWait();
            // Only Invalid keeps the loop running; any other state ends it at once.
            while (State == TransformStates.Invalid)
            {
                if (canCancel && cancellationToken.IsCancellationRequested)
                {
                    return false;
                }

                if (timer != null && timer.ElapsedMilliseconds > timeout)
                {
                    return false;
                }

                spinner.SpinOnce();
            }

            // Any state other than Valid, whether present from the start or reached while waiting,
            // returns false with identity.
            if (State != TransformStates.Valid)
            {
                return false;
            }

            result = _value;
            return true;
        }

        public Transformation ToTransformation()
        {
            // The conversion is done by the statically imported HelperMethods helper.
            return Xform_3d_type_To_Transformation(Value);
        }
    }

    /// <summary>
    /// Display name attribute whose text is looked up in the resource manager of the given type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method
                  | AttributeTargets.Property | AttributeTargets.Event)]
    public class DisplayNameLocalizedML : DisplayNameAttribute
    {
        private readonly Type m_ResourceManagerProvider;
        private readonly string m_ResourceKey;

        public DisplayNameLocalizedML(Type resourceManagerProvider, string resourceKey)
        {
            this.m_ResourceManagerProvider = resourceManagerProvider;
            this.m_ResourceKey = resourceKey;
        }

        /// <summary>
        /// Resolved on every read, so a change of AppCulture.UICulture shows up on the next lookup.
        /// </summary>
        public override string DisplayName => LookupResource(this.m_ResourceManagerProvider, this.m_ResourceKey);

        /// <summary>
        /// Takes the first static non-public property of type ResourceManager on the provider and
        /// looks the key up in AppCulture.UICulture. If the key is missing or no such property
        /// exists, the key itself is returned.
        /// </summary>
        internal static string LookupResource(Type resourceManagerProvider, string resourceKey)
        {
            foreach (var staticProperty in resourceManagerProvider.GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
            {
                if (staticProperty.PropertyType == typeof(ResourceManager))
                {
                    var resourceManager = (ResourceManager)staticProperty.GetValue(null, null);
                    // Returns at the first matching property, so any further ResourceManager
                    // properties are ignored.
                    return resourceManager.GetString(resourceKey, AppCulture.UICulture) ?? resourceKey;
                }
            }

            return resourceKey;
        }
    }

    /// <summary>
    /// Description attribute whose text is looked up in the resource manager of the given type.
    /// </summary>
    public class DescriptionLocalizedML : DescriptionAttribute
    {
        private readonly Type m_ResourceManagerProvider;
        private readonly string m_ResourceKey;

        public DescriptionLocalizedML(Type resourceManagerProvider, string resourceKey)
        {
            this.m_ResourceManagerProvider = resourceManagerProvider;
            this.m_ResourceKey = resourceKey;
        }

        /// <summary>
        /// Looked up on every read, with the same search as the display-name attribute.
        /// </summary>
        public override string Description => LookupResource(this.m_ResourceManagerProvider, this.m_ResourceKey);

        internal static string LookupResource(Type resourceManagerProvider, string resourceKey)
        {
            foreach (var staticProperty in resourceManagerProvider.GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
            {
                if (staticProperty.PropertyType == typeof(ResourceManager))
                {
                    var resourceManager = (ResourceManager)staticProperty.GetValue(null, null);
                    return resourceManager.GetString(resourceKey, AppCulture.UICulture) ?? resourceKey;
                }
            }

            return resourceKey;
        }

        /// <summary>
        /// Gets the localized description for an enum value.
        /// </summary>
        public static string GetLocalizedDescription(Enum value)
        {
            // A null Enum reference gives an empty string.
            if (value == null)
            {
                return string.Empty;
            }

            Type type = value.GetType();
            // Enum.GetName returns null for a value with no named member, such as a combination of
            // flags, and that case falls back to ToString.
            string name = Enum.GetName(type, value);
            if (name == null)
            {
                return value.ToString();
            }

            var field = type.GetField(name);
            if (field == null)
            {
                return value.ToString();
            }

            // Only the first DescriptionLocalizedML on the member is used; a member without one
            // returns its plain name.
            var attribute = field.GetCustomAttributes(false)
                                 .OfType<DescriptionLocalizedML>()
                                 .FirstOrDefault();
            return attribute != null ? attribute.Description : value.ToString();
        }
    }

    /// <summary>
    /// Category attribute whose text is looked up in the resource manager of the given type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method
                  | AttributeTargets.Property | AttributeTargets.Event)]
    public class CategoryLocalizedML : CategoryAttribute
    {
        private readonly Type m_ResourceManagerProvider;

        /// <summary>
        /// The key goes to the base constructor. CategoryAttribute passes it to GetLocalizedString
        /// when Category is first read and keeps that result, so later culture changes are not
        /// picked up.
        /// </summary>
        public CategoryLocalizedML(Type resourceManagerProvider, string resourceKey) : base(resourceKey)
        {
            this.m_ResourceManagerProvider = resourceManagerProvider;
        }

        protected override string GetLocalizedString(string value) => LookupResource(this.m_ResourceManagerProvider, value);

        internal static string LookupResource(Type resourceManagerProvider, string resourceKey)
        {
            foreach (var staticProperty in resourceManagerProvider.GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
            {
                if (staticProperty.PropertyType == typeof(ResourceManager))
                {
                    var resourceManager = (ResourceManager)staticProperty.GetValue(null, null);
                    return resourceManager.GetString(resourceKey, AppCulture.UICulture) ?? resourceKey;
                }
            }

            return resourceKey;
        }
    }

    /// <summary>
    /// Enum attribute that registers a strongly typed resource class for localizing enum values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum, AllowMultiple = false, Inherited = false)]
    public class EnumLocalizerAttributeML : Attribute
    {
        private Type m_EnumType;
        private Type m_ResourceClassType;

        /// <summary>
        /// Registration with ResourceLib happens when this attribute instance is built, which is
        /// when the enum's attributes are read through reflection.
        /// </summary>
        public EnumLocalizerAttributeML(Type enumType, Type stronglyTypedResourceClass)
        {
            m_EnumType = enumType;
            m_ResourceClassType = stronglyTypedResourceClass;
            ResourceLib.RegisterResource(stronglyTypedResourceClass);
        }

        /// <summary>
        /// Returns the raw value name when ResourceLib has no string for it.
        /// </summary>
        internal string ToString(string enumValue)
        {
            string x = ResourceLib.GetStringResource(this.m_ResourceClassType, enumValue);
            if (x == null) return enumValue;
            else return x;
        }
    }
}
