/*
 * Turns command-line arguments into configured command objects and runs them. A shared, lazily
 * created application finds exported classes marked with a command attribute and keys them by the
 * attribute's text. Run picks one by the first argument, creates it, and hands it to
 * ExecuteCommand. ExecuteCommand has an adapter apply defaults, copy parsed arguments onto
 * attribute-marked properties, validate them, attach streams, run the command and rethrow any
 * exception the command recorded. Commands built on the abstract base catch their own failures in
 * Execute and store them with a -1 result. Commands must be loaded before Run, and usage text is
 * built from the same attributes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;

namespace Quarizo
{
    /// <summary>
    /// Static holder for the shared application, with every command, attribute, adapter and
    /// application type nested inside, so callers refer to them as CommandLine.X.
    /// </summary>
    public class CommandLine
    {
        /// <summary>
        /// Shared by every caller of Application; commands reach the configurator and
        /// ExecuteCommand through it rather than through an instance they own.
        /// </summary>
        private static CommandLineApplication instance;
        public static CommandLineApplication Application 
        {
            get 
            {
                // The instance is created on the first read and reused afterward, so changes such
                // as a replaced Configurator or loaded commands persist for later callers.
                if (instance == null)
                {
                    instance = new CommandLineApplication();
                }
                return instance;
            }
        }

        /// <summary>
        /// Abstract Command which uses the [Parameter(Name="Name")], [FileParameter(Name="Name")] and [Command("Name")] attributes.
        /// </summary>
        public abstract class CommandLineCommandBase : ICommandLineCommand
        {
            /// <summary>
            /// 
            /// </summary>
            public CommandLineCommandBase()
            {
                // SetCulture runs before ApplyDefaults, so any culture-dependent parsing of
                // default values (floats, dates) uses the culture it sets.
                MirDefaultCulture.SetCulture();
                // C# runs field initializers, including those of derived classes, before this base
                // constructor body, so fields named by DefaultValueField (such as
                // DefaultVerbosity) already hold their values here. Assignments made in a derived
                // constructor body run later and override these defaults.
                ApplyDefaults();
            }

            /// <summary>
            /// Minimum verbosity level required to display Console output
            /// </summary>
            [Parameter("verbosity", Usage = "Verbosity of output", DefaultValueField = "DefaultVerbosity")]
            public int Verbosity { get; set; }

            /// <summary>
            /// Default values for Command Line arguments as provided in the config file
            /// </summary>
            protected int DefaultVerbosity = Properties.CommandLineSettings.Default.Verbosity;

            #region Console Streams
            /// <summary>
            /// <see cref="System.Console.In"/>
            /// </summary>
            public TextReader Input { get; set; }

            /// <summary>
            /// <see cref="System.Console.Out"/>
            /// </summary>
            public TextWriter Output { get; set; }

            /// <summary>
            /// <see cref="System.Console.Error"/>
            /// </summary>
            public TextWriter Error { get; set; }
            #endregion

            /// <summary>
            /// 
            /// </summary>
            /// <returns></returns>
            public int GetResultAsInt()
            {
                // Only a boxed int counts; null or any other type, even a long, yields 0. Execute
                // stores -1 on failure, so a failed command returns -1 here.
                if (Result is int)
                {
                    return (int)Result;
                }
                return 0;
            }

            /// <summary>
            /// 
            /// </summary>
            public void ApplyDefaults()
            {
                // Goes through the shared application's Configurator, so a replaced adapter is
                // used. The default adapter throws ApplicationException when a DefaultValueField
                // name cannot be found.
                CommandLine.Application.Configurator.SetDefaultValues(this);
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="values"></param>
            /// <returns></returns>
            protected virtual bool IsOnlyOneNotNullOrEmpty(params object[] values)
            {
                // Net count: null adds nothing, an empty string is decremented and then
                // incremented (zero), and any other non-null value adds one. Example: ("a", null,
                // "") gives 1 and returns true, ("a", "b") gives 2 and returns false, and no
                // arguments gives 0 and returns false.
                int notNullOrEmptyValues = 0;

                foreach (object value in values)
                {
                    if (value is string && string.IsNullOrEmpty((string)value))
                    {
                        // Cancels the increment below, which an empty string also gets because it
                        // is non-null.
                        notNullOrEmptyValues = notNullOrEmptyValues - 1;
                    }

                    if (value != null)
                    {
                        notNullOrEmptyValues = notNullOrEmptyValues + 1;
                    }
                }
                return notNullOrEmptyValues == 1;
            }

            /// <summary>
            /// 
            /// </summary>
            public virtual void CheckRequirements()
            {
                // Each missing stream throws ArgumentException whose message is just the stream's
                // name, checked in the order Input, Output, Error.
                if (Input == null)
                {
                    throw new ArgumentException("Input");
                }
                if (Output == null)
                {
                    throw new ArgumentException("Output");
                }
                if (Error == null)
                {
                    throw new ArgumentException("Error");
                }
            }

            /// <summary>
            /// 
            /// </summary>
            public object Result { get; set; }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="format"></param>
            /// <param name="args"></param>
            protected virtual void WriteError(string format, params object[] args)
            {
                // Errors default to level -1, so they print at Verbosity 0 and stop only when
                // Verbosity is -2 or lower.
                WriteError(-1, format, args);
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="verbosity"></param>
            /// <param name="format"></param>
            /// <param name="args"></param>
            protected virtual void WriteError(int verbosity, string format, params object[] args)
            {
                // A message prints when the command's Verbosity is at least the message's level.
                // Example: at Verbosity 1, levels -1, 0 and 1 print and level 2 does not.
                if (Verbosity >= verbosity)
                {
                    Error.WriteLine(format, args);
                }
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="format"></param>
            /// <param name="args"></param>
            protected virtual void WriteLine(string format, params object[] args)
            {
                // Plain output uses level 0, so a negative Verbosity hides it while errors at -1
                // still appear.
                WriteLine(0, format, args);
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="verbosity"></param>
            /// <param name="format"></param>
            /// <param name="args"></param>
            protected virtual void WriteLine(int verbosity, string format, params object[] args)
            {
                if (Verbosity >= verbosity)
                {
                    Output.WriteLine(format, args);
                }
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="command"></param>
            /// <param name="args"></param>
            protected virtual void ExecuteSubCommand(ICommandLineCommand command, params string[] args)
            {
                // The sub-command goes through the full configure, validate and run sequence with
                // this command's streams. Its int result is discarded, and an exception it
                // recorded is rethrown here; the base Execute of this command then catches it and
                // stores it as its own failure.
                CommandLine.Application.ExecuteCommand(this.Input, this.Output, this.Error, command, args);
            }

            /// <summary>
            /// 
            /// </summary>
            protected abstract void InnerExecute();

            /// <summary>
            /// 
            /// </summary>
            public bool SuppressRunException { get; set; }

            /// <summary>
            /// 
            /// </summary>
            public virtual void Run()
            {
                // The base Execute already catches everything thrown by InnerExecute, so this
                // catch only sees exceptions that an overriding Execute lets escape.
                // SuppressRunException decides whether those propagate.
                try
                {
                    this.Execute(this.Input, this.Output, this.Error);
                }
                catch (System.Exception)
                {
                    if (!this.SuppressRunException)
                    {
                        throw;
                    }
                }
                finally
                {
                    // Runs in finally, so subscribers hear about completion after success, after a
                    // stored failure, and even when the exception is rethrown. The null check
                    // covers the case of no subscribers.
                    if (this.RunCompleted != null)
                    {
                        this.RunCompleted(this, EventArgs.Empty);
                    }
                }
            }

            /// <summary>
            /// 
            /// </summary>
            public event EventHandler RunCompleted;

            /// <summary>
            /// 
            /// </summary>
            /// <param name="input"></param>
            /// <param name="output"></param>
            /// <param name="error"></param>
            public virtual void Execute(TextReader input, TextWriter output, TextWriter error)
            {
                // Failures do not propagate from here: the exception is kept in Exception and
                // Result becomes -1. Callers must inspect Exception, as ExecuteCommand does.
                try
                {
                    // The streams are assigned before InnerExecute, so WriteLine and WriteError
                    // have writers. When called from Run these are the same objects ExecuteCommand
                    // already set.
                    this.Input = input;
                    this.Output = output;
                    this.Error = error;
                    this.InnerExecute();
                }
                catch (Exception ex)
                {
                    // Exception and Result are only written on failure. On success, Result holds
                    // whatever InnerExecute assigned.
                    this.Exception = ex;
                    this.Result = -1;
                }
            }

            /// <summary>
            /// 
            /// </summary>
            public Exception Exception
            {
                // Written by Execute on failure and read by ExecuteCommand, which rethrows it when
                // it is non-null.
                get;
                set;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public interface ICommandLineCommand : ICommand, IRunnable
        {
            /// <summary>
            /// ExecuteCommand assigns all three streams immediately before calling Run.
            /// </summary>
            TextReader Input { get; set; }
            TextWriter Output { get; set; }
            TextWriter Error { get; set; }

            /// <summary>
            /// Its value becomes the exit code that ExecuteCommand and the application's Run
            /// return.
            /// </summary>
            int GetResultAsInt();
        }

        /// <summary>
        /// 
        /// </summary>
        public class CommandLineException : Exception
        {
            /// <summary>
            /// 
            /// </summary>
            public ParameterAttribute Parameter { get; set; }

            /// <summary>
            /// 
            /// </summary>
            public CommandAttribute Command { get; set; }

            /// <summary>
            /// 
            /// </summary>
            public ICommand Instance { get; set; }

            /// <summary>
            /// The adapter fills Parameter and Command through object initializers. The
            /// application's Run uses Command, or the command attribute found on Instance, to print
            /// usage after the message.
            /// </summary>
            public CommandLineException(string message) : base(message) { }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="message"></param>
            /// <param name="innerEx"></param>
            public CommandLineException(string message, Exception innerEx) : base(message, innerEx) { }
        }

        /// <summary>
        /// Organize commands on an object property basis
        /// </summary>
        [AttributeUsage(AttributeTargets.Property, Inherited=true, AllowMultiple=false)]
        public class ParameterAttribute : Attribute
        {
            /// <summary>
            /// The parameter's name, matched exactly against the names parsed from the arguments
            /// and shown after a dash in usage text.
            /// </summary>
            private string text;

            /// <summary>
            /// Leaves text null; a parameter built this way cannot match any parsed name.
            /// </summary>
            public ParameterAttribute()
            {
                // The named constructor does not chain to this one. IsRequired and AllowMultiple
                // still start false there as bool defaults.
                IsRequired = false;
                AllowMultiple = false;
            }

            public string Text
            {
                get { return text; }
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="text"></param>
            public ParameterAttribute(string text)
            {
                // Example: [Parameter("verbosity")] matches the parsed name "verbosity".
                this.text = text;
            }

            /// <summary>
            /// 
            /// </summary>
            public bool AllowMultiple { get; set; }

            /// <summary>
            /// 
            /// </summary>
            public bool IsRequired { get; set; }

            /// <summary>
            /// 
            /// </summary>
            public string Usage { get; set; }

            /// <summary>
            /// 
            /// </summary>
            public string DefaultValue { get; set; }

            /// <summary>
            /// 
            /// </summary>
            public string DefaultValueField { get; set; }

            /// <summary>
            /// 
            /// </summary>
            public string Example { get; set; }

            /// <summary>
            /// 
            /// </summary>
            public string AdvancedUsage { get; set; }
        }

        /// <summary>
        /// Organize commands on an object property basis
        /// </summary>
        public class FileParameterAttribute : ParameterAttribute
        {
            /// <summary>
            /// 
            /// </summary>
            public bool MustExist { get; set; }

            /// <summary>
            /// 
            /// </summary>
            public bool MustBeWritable { get; set; }

            /// <summary>
            /// </summary>
            /// <param name="text"></param>
            public FileParameterAttribute(string text) : base(text)
            {
                // With both false, Validate performs no existence or write check on the file.
                MustExist = false;
                MustBeWritable = false;
            }
        }

        /// <summary>
        /// Organize commands on an object (class) basis
        /// </summary>
        [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
        public class CommandAttribute : Attribute
        {
            /// <summary>
            /// Becomes the key in CLICommandTypes, which is the first argument a user types to
            /// select the command.
            /// </summary>
            private string text;

            public CommandAttribute()
            {
                // Unknown arguments are rejected unless a command sets this to false. Classes with
                // no CommandAttribute are treated the same way by Configure.
                ThrowOnUnknownParams = true;
            }

            /// <summary>
            /// 
            /// </summary>
            public string Text 
            {
                get {return text; } 
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="text"></param>
            public CommandAttribute(string text):this()
            {
                // Chains to the parameterless constructor, so ThrowOnUnknownParams is also true
                // here.
                this.text = text;
            }

            /// <summary>
            /// 
            /// </summary>
            public bool ThrowOnUnknownParams { get; set; }

            /// <summary>
            /// 
            /// </summary>
            public string Usage { get; set; }
        }

        /// <summary>
        /// Effectively turn a series of command line arguments into an object using Attribute-Decorated Properties and TypeConverters
        /// </summary>
        public class ArgumentsToObjectPropertiesAdapter : IArgumentsToObjectPropertiesAdapter
        {
            /// <summary>
            /// 
            /// </summary>
            /// <param name="pd"></param>
            /// <param name="obj"></param>
            /// <param name="val"></param>
            public virtual void ConvertAndSetArgument(System.ComponentModel.PropertyDescriptor pd, string text, object obj, object val)
            {
                // A null value, or a value already of the property's type (such as a string[] from
                // AllowMultiple onto a string[] property), is set unchanged. Otherwise the
                // property type's TypeConverter is tried first, then a few explicit parses.
                try
                {
                    if (val != null && val.GetType() != pd.PropertyType)
                    {
                        System.ComponentModel.TypeConverter tc = System.ComponentModel.TypeDescriptor.GetConverter(pd.PropertyType);
                        // Enums skip the CanConvertTo test. Example: a string such as "Debug"
                        // converts through the enum's converter onto an enum property.
                        if (tc.CanConvertFrom(val.GetType()) && (tc.CanConvertTo(pd.PropertyType) || pd.PropertyType.IsEnum))
                        {
                            val = tc.ConvertFrom(val);
                        }
                        else
                        {
                            // These branches are reached only when the converter test fails.
                            // IsAssignableFrom asks whether the property type can hold the named
                            // type, so a property typed object also matches the first branch. Each
                            // cast to string requires the incoming value to be a string.
                            if (pd.PropertyType.IsAssignableFrom(typeof(System.Single)))
                            {
                                val = Single.Parse((string)val);
                            }
                            else if (pd.PropertyType.IsAssignableFrom(typeof(System.Int32)))
                            {
                                val = Int32.Parse((string)val);
                            }
                            else if (pd.PropertyType.IsAssignableFrom(typeof(System.DateTime)))
                            {
                                val = DateTime.Parse((string)val);
                            }
                            else if (pd.PropertyType.IsAssignableFrom(typeof(string[])))
                            {
                                // Wraps a single string into a one-element array for array-typed
                                // properties.
                                val = new string[] { (string)val};
                            }
                            // This is a separate if, not else-if, so it runs after the branches
                            // above. A flag whose value is an empty string becomes true and any
                            // other string becomes false.
                            if (pd.PropertyType.IsAssignableFrom(typeof(System.Boolean)))
                            {
                                val = ((string)val) == string.Empty;
                            }
                        }
                    }
                    // Only FormatException is translated below. Other exceptions from conversion,
                    // casting or the setter pass through unchanged.
                    pd.SetValue(obj, val);
                }
                catch (FormatException)
                {
                    // val still holds the unconverted input because the failing parse never
                    // reassigned it. Example: "verbosity: invalid Int32 value "abc"".
                    string message = string.Format("{0}: invalid {1} value \"{2}\"", text, pd.PropertyType.Name, val);
                    throw new CommandLineException(message);
                }
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="obj"></param>
            public void SetDefaultValues(object obj)
            {
                // DefaultValueField takes precedence over DefaultValue. Properties without a
                // ParameterAttribute are left untouched.
                foreach (System.ComponentModel.PropertyDescriptor pd in System.ComponentModel.TypeDescriptor.GetProperties(obj))
                {
                    ParameterAttribute pa = (ParameterAttribute)pd.Attributes[typeof(ParameterAttribute)];
                    if (pa != null)
                    {
                        object val = pd.GetValue(obj);

                        if (pa.DefaultValueField != null)
                        {
                            Type t = obj.GetType();
                            // The flags omit Public, so the field must be non-public. Inherited
                            // private fields are not visible from a derived type, while protected
                            // ones such as DefaultVerbosity are found.
                            FieldInfo fi = t.GetField(pa.DefaultValueField, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
                            if (fi == null)
                            {
                                // This is ApplicationException rather than CommandLineException,
                                // so the application's Run reports it through its general handler
                                // with the full exception text. When this happens in a base
                                // constructor called by Activator.CreateInstance, it arrives
                                // wrapped in TargetInvocationException.
                                throw new ApplicationException(string.Format("DefaultValueSource field \"{0}\" for parameter \"{1}\" not found using type {2} [{3}]", pa.DefaultValueField, pa.Text, obj.GetType(), obj));
                            }
                            object defaultObjectPropertyValue = fi.GetValue(obj);
                            // The field value goes through the same conversion as parsed text.
                            // Example: an int field onto an int property matches the type and is
                            // set directly.
                            ConvertAndSetArgument(pd, pa.Text, obj, defaultObjectPropertyValue);
                        }

                        else if (pa.DefaultValue != null)
                        {
                            ConvertAndSetArgument(pd, pa.Text, obj, pa.DefaultValue);
                        }
                    }
                }
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="obj"></param>
            /// <param name="args"></param>
            public virtual void Configure(object obj, string[] args)
            {
                // Defaults are reapplied first, so any property not named in args ends with its
                // default rather than an earlier value.
                SetDefaultValues(obj);
                Arguments arguments = new Arguments(args);
                Type commandType = obj.GetType();
                bool throwOnUnknownParams = true;
                CommandAttribute ca = AttributeUtils.GetAttribute<CommandAttribute>(commandType);
                if (ca != null)
                {
                    throwOnUnknownParams = ca.ThrowOnUnknownParams;
                }

                // Every non-empty parsed name starts out as unknown. Each one matched by a
                // parameter is removed below, and whatever remains is reported.
                List<string> availableParameterNames = new List<string>();
                foreach (string name in arguments.Parameters.Keys)
                {
                    if (!string.IsNullOrEmpty(name))
                    {
                        availableParameterNames.Add(name);
                    }
                }

                foreach (System.ComponentModel.PropertyDescriptor pd in System.ComponentModel.TypeDescriptor.GetProperties(obj))
                {
                    ParameterAttribute pa = (ParameterAttribute)pd.Attributes[typeof(ParameterAttribute)];
                    if (pa != null)
                    {
                        // Checks only that the name was given. Validate later checks the resulting
                        // value for null.
                        if (pa.IsRequired && !arguments.Parameters.ContainsKey(pa.Text))
                        {
                            throw new CommandLineException("Missing \"" + pa.Text + "\" argument")
                            {
                                Parameter = pa,
                                Command = ca, 
                            };
                        }
                        string[] values = arguments.Parameters.GetValues(pa.Text);
                        if (values != null)
                        {
                            // Two or more values for one name are rejected unless the parameter
                            // allows multiple.
                            if (values.Length > 1 && !pa.AllowMultiple)
                            {
                                throw new CommandLineException(string.Format("Only one {0} argument allowed", pa.Text))
                                {
                                    Command = ca,
                                    Parameter = pa,
                                };
                            }
                            object val;
                            // With AllowMultiple the whole string[] is passed on; otherwise only
                            // the single value is.
                            if (pa.AllowMultiple)
                            {
                                val = values;
                            }
                            else 
                            {
                                val = values[0];
                            }
                            ConvertAndSetArgument(pd, pa.Text, obj, val);
                        }

                        // The name is removed even when no values were found for it, so a declared
                        // parameter is never reported as unknown.
                        availableParameterNames.Remove(pa.Text);
                    }
                }

                // Example: two unmatched names a and b produce "Unknown arguments: a,b", unless
                // the command's attribute turned the check off.
                if (availableParameterNames.Count > 0)
                {
                    if (throwOnUnknownParams)
                    {
                        throw new CommandLineException("Unknown arguments: " + CollectionUtils.Join(availableParameterNames, ","))
                        {
                            Command = ca,
                        };
                    }
                }
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="obj"></param>
            public void Validate(object obj)
            {
                // Runs after defaults and arguments have been applied. It checks that required
                // values are non-null, then applies the file checks to each path of a file
                // parameter.
                if (obj == null)
                {
                    throw new ArgumentNullException("obj");
                }

                CommandAttribute ca = AttributeUtils.GetAttribute<CommandAttribute>(obj.GetType());
                foreach (System.ComponentModel.PropertyDescriptor pd in System.ComponentModel.TypeDescriptor.GetProperties(obj))
                {
                    ParameterAttribute pa = (ParameterAttribute)pd.Attributes[typeof(ParameterAttribute)];
                    if (pa != null)
                    {
                        object val = pd.GetValue(obj);
                        // A value-type property is never null, so for those IsRequired is enforced
                        // only by the name check in Configure.
                        if (pa.IsRequired)
                        {
                            if (val == null)
                            {
                                throw new CommandLineException("Missing \"" + pa.Text + "\" argument")
                                {
                                    Parameter = pa,
                                    Command = ca,
                                };
                            }
                        }
                        FileParameterAttribute attr = pa as FileParameterAttribute;
                        if (attr != null)
                        {
                            object val2 = pd.GetValue(obj);
                            List<string> filenames = new List<string>();
                            // A string[] is checked path by path. Any other non-string value
                            // becomes a single null entry and is skipped below.
                            string[] list = val2 as string[];
                            if (list != null)
                            {
                                filenames = new List<string>(list);
                            }
                            else
                            {
                                filenames = new List<string>();
                                filenames.Add(val2 as string);
                            }

                            foreach (string path in filenames)
                            {
                                string filename = path;
                                if (filename != null)
                                {
                                    // Each path goes through PathUtils.GetPathFromUri before the
                                    // file system checks use it.
                                    filename = PathUtils.GetPathFromUri(filename);
                                    if (attr.MustExist)
                                    {
                                        if (!System.IO.File.Exists(filename))
                                        {
                                            throw new CommandLineException(string.Format("{0}: file \"{1}\" does not exist", pa.Text, filename))
                                            {
                                                Command = ca,
                                                Parameter = pa,
                                            };
                                        }
                                    }

                                    if (attr.MustBeWritable && filename != null)
                                    {
                                        try
                                        {
                                            // File.OpenWrite opens or creates the file without
                                            // truncating it, so this check can leave a new empty
                                            // file behind. Any failure to open becomes the "cannot
                                            // write" error.
                                            Stream io = System.IO.File.OpenWrite(filename);
                                            io.Dispose();
                                        }
                                        catch (Exception)
                                        {
                                            throw new CommandLineException(string.Format("{0}: cannot write to file \"{1}\"", pa.Text, filename))
                                            {
                                                Command = ca,
                                                Parameter = pa,
                                            };
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Defines a CommandLine Command Instance
        /// </summary>
        public class CommandLineApplication
        {
            /// <summary>
            /// Keyed by CommandAttribute.Text; loading a second type with the same text replaces
            /// the first.
            /// </summary>
            public Dictionary<string, Type> CLICommandTypes { get; set; }

            /// <summary>
            /// Used for the banner, usage and error reports. Run still hands commands Console.In,
            /// Console.Out and Console.Error directly, not these fields.
            /// </summary>
            public TextWriter Out = Console.Out;
            public TextWriter Error = Console.Error;

            public CommandLineApplication()
            {
                CLICommandTypes = new Dictionary<string, Type>();
                // The default adapter, which can be replaced through Configurator; both
                // ApplyDefaults and ExecuteCommand go through whatever is set here.
                this.Configurator = new ArgumentsToObjectPropertiesAdapter();
            }

            /// <summary>
            /// Searches the Entry Assembly for types decorated with [Command()] attributes
            /// </summary>
            [System.Diagnostics.DebuggerStepThrough]
            public void Initialize()
            {
                LoadCommands(Assembly.GetEntryAssembly());
            }

            /// <summary>
            /// Searches an Assembly for types decorated with [Command()] attributes
            /// </summary>
            /// <param name="assembly"></param>
            [System.Diagnostics.DebuggerStepThrough]
            public void LoadCommands(Assembly assembly)
            {
                // Only exported (public) types are scanned.
                LoadCommands(assembly.GetExportedTypes());
            }

            /// <summary>
            /// Searches a list of Types for types decorated with [Command()] attributes
            /// </summary>
            /// <param name="types">A list of Types</param>
            [System.Diagnostics.DebuggerStepThrough]
            public void LoadCommands(params Type[] types)
            {
                foreach (Type type in types)
                {
                    CommandAttribute ca = AttributeUtils.GetAttribute<CommandAttribute>(type);
                    if (ca != null)
                    {
                        string text = ca.Text;
                        // An attribute made with the parameterless constructor has null Text, and
                        // a null dictionary key makes this indexer throw ArgumentNullException.
                        CLICommandTypes[text] = type;
                    }
                }
            }

            /// <summary>
            /// 
            /// </summary>
            public static string ProductTitle
            {
                get
                {
                    string value = AssemblyUtils.GetAssemblyAttributePropertyValue(typeof(System.Reflection.AssemblyProductAttribute), "Product");
                    return value;
                }
            }

            /// <summary>
            /// 
            /// </summary>
            public static string ApplicationTitle
            {
                get
                {
                    string value = AssemblyUtils.GetAssemblyAttributePropertyValue(typeof(System.Reflection.AssemblyTitleAttribute), "Title");
                    return value;
                }
            }

            /// <summary>
            /// 
            /// </summary>
            public static string ProductCopyright
            {
                get
                {
                    string value = AssemblyUtils.GetAssemblyAttributePropertyValue(typeof(System.Reflection.AssemblyCopyrightAttribute), "Copyright");
                    if (value != null)
                    {
                        // The © sign is replaced with "(C)" before printing.
                        value = value.Replace("©", "(C)");
                    }
                    return value;
                }
            }

            /// <summary>
            /// 
            /// </summary>
            public static string ProductVersion
            {
                get
                {
                    return AssemblyUtils.GetDisplayableAssemblyVersion();
                }
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="pd"></param>
            /// <param name="shortName"></param>
            /// <param name="usage"></param>
            public void GetParameterUsage(System.ComponentModel.PropertyDescriptor pd, out string shortName, out string usage, out string advancedUsage)
            {
                // Worked example with the Verbosity property: an int, not required, single-valued,
                // gives "-verbosity:<Int32>" and then "[-verbosity:<Int32>]". Usage is "Verbosity
                // of output" with no default note, because it uses DefaultValueField rather than
                // DefaultValue.
                ParameterAttribute pa = (ParameterAttribute)pd.Attributes[typeof(ParameterAttribute)];
                if (pa == null)
                {
                    shortName = null;
                    usage = null;
                    advancedUsage = null;
                    return;
                }

                advancedUsage = pa.AdvancedUsage;

                // bool (or object) properties are shown as bare flags without a value placeholder.
                if (pd.PropertyType.IsAssignableFrom(typeof(System.Boolean)))
                {
                    shortName = string.Format("-{0}", pa.Text);
                }
                else
                {
                    shortName = string.Format("-{0}:<{1}>", pa.Text, pd.PropertyType.Name);
                }

                if (pa.AllowMultiple)
                {
                    // The whole name is repeated. Example: "-file:<String[]>" becomes
                    // "-file:<String[]> [-file:<String[]>...]", and if not required the result is
                    // wrapped once more in brackets.
                    shortName += string.Format(" [{0}...]", shortName);
                }

                if (!pa.IsRequired)
                {
                    shortName = string.Format("[{0}]", shortName);
                }

                usage = pa.Usage;

                if (pa.DefaultValue != null)
                {
                    if (pd.PropertyType.IsAssignableFrom(typeof(System.Boolean)))
                    {
                        // Matches ConvertAndSetArgument, where an empty string sets a bool to
                        // true.
                        if (pa.DefaultValue == string.Empty)
                        {
                            usage += string.Format(" (true by default)", pa.DefaultValue);
                        }
                        else
                        {
                            usage += string.Format(" (false by default)", pa.DefaultValue);
                        }
                    }
                    else
                    {
                        usage += string.Format(" (\"{0}\" by default)", pa.DefaultValue);
                    }
                }

                if (pa.Example != null)
                {
                    usage += string.Format(" Example: \"{0}\"", pa.Example);
                }
            }

            /// <summary>
            /// Enumerate all properties of an object decorated with [Parameter()] attributes
            /// </summary>
            /// <param name="obj">An object with properties - if a * Type * is passed, will search that type</param>
            /// <returns>An IEnumberable of Parameter Usage Strings</returns>
            public IEnumerable<string> EnumParameterUsage(object obj)
            {
                // Advanced parameters are left out, and each entry puts the name and usage on one
                // line with any advanced text on the next.
                return EnumParameterUsage(obj, "{0}  {1}\n{2}", false);
            }

            /// <summary>
            /// Enumerate all properties of an object decorated with [Parameter()] attributes with a custom format string and advanced
            /// Format String Properties:
            ///     1    Short Name = shortName
            ///     2    Usage = usage
            ///     3    AdvancedUsage = usage text
            /// </summary>
            /// <param name="obj">An object with properties - if a * Type * is passed, will search that type</param>
            /// <param name="paramformat"></param>
            /// <param name="includeAdvanced"></param>
            /// <returns>An IEnumberable of Parameter Usage Strings</returns>
            public IEnumerable<string> EnumParameterUsage(object obj, string paramformat, bool includeAdvanced)
            {
                //check if CommandAttributes are on *this* command
                CommandAttribute ca = AttributeUtils.GetAttribute<CommandAttribute>(obj);
                // When ca is found but Usage is not set, this yields null. GetCommandUsage skips
                // null entries.
                if (ca != null)
                {
                    yield return ca.Usage;
                }
                //handle Type Searching
                Type type = obj as Type;
                // Properties are listed only when a Type is passed. For an object instance, only
                // the command's own usage entry is yielded.
                if (type != null)
                {
                    System.ComponentModel.PropertyDescriptorCollection pdc = System.ComponentModel.TypeDescriptor.GetProperties(type);
                    foreach (System.ComponentModel.PropertyDescriptor pd in pdc)
                    {
                        string shortName;
                        string usage;
                        string advancedUsage;
                        GetParameterUsage(pd, out shortName, out usage, out advancedUsage);
                        // Properties without a ParameterAttribute come back with both values null
                        // and are skipped.
                        if (shortName == null && usage == null)
                        {
                            continue;
                        }
                        // A parameter that has AdvancedUsage is hidden entirely unless advanced
                        // output was requested.
                        if (!includeAdvanced && advancedUsage != null)
                        {
                            continue;
                        }

                        // Trim removes the trailing line break left when the advanced text is
                        // null. Example: "{0}  {1}\n{2}" gives "name  usage\n", which becomes
                        // "name  usage".
                        yield return string.Format(paramformat, shortName, usage, advancedUsage).Trim();
                    }
                }
            }

            /// <summary>
            /// Get Usage notes for a specific command from the command attributes on that command's class
            /// </summary>
            /// <param name="text"></param>
            /// <returns></returns>
            public string GetCommandUsage(string text)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                sb.AppendFormat("{0}  ", text);
                // text must be a registered command name; otherwise the dictionary throws
                // KeyNotFoundException.
                Type commandType = CLICommandTypes[text];
                // Uses IsAdvanced, which Run sets when "?" appears in the arguments.
                foreach(string paramUsage in this.EnumParameterUsage(commandType, "{0}  {1}\n    {2}", this.IsAdvanced))
                {
                    // Skips the null entry yielded when the command's attribute has no Usage.
                    if (paramUsage != null)
                    {
                        sb.AppendFormat("  {0}{1}", paramUsage, Environment.NewLine);
                    }
                }

                return sb.ToString();
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="message"></param>
            /// <param name="args"></param>
            /// <returns></returns>
            public int Usage(string message, string[] args)
            {
                // A null message prints an empty line. With non-null args, each registered command
                // is listed with the -nobanner line printed before it, so that line repeats once
                // per command.
                this.Out.WriteLine(message);
                if (args != null)
                {
                    foreach (String name in CLICommandTypes.Keys)
                    {
                        this.Out.WriteLine("[-nobanner] Suppress printing of title and version");
                        this.Out.WriteLine(this.GetCommandUsage(name));
                    }
                }
                // Always 1, which Run returns as the exit code.
                return 1;
            }

            /// <summary>
            /// 
            /// </summary>
            IArgumentsToObjectPropertiesAdapter _configurator;
            public IArgumentsToObjectPropertiesAdapter Configurator
            {
                get
                {
                    return this._configurator;
                }
                set
                {
                    this._configurator = value;
                }
            }

            /// <summary>
            /// Set by Run from the "?" argument and read only by GetCommandUsage.
            /// </summary>
            private bool IsAdvanced = false;

            /// <summary>
            /// Initialize the Runtime to be a command-line driven Process
            /// </summary>
            /// <param name="args">Command-Line arguments to be processed from Main, which typically should be passed to this method.</param>
            /// <returns></returns>
            public int Run(string[] args)
            {
                // Initialize or LoadCommands must have run first; otherwise this throws before the
                // try, so the handlers below do not catch it.
                if (this.CLICommandTypes == null || this.CLICommandTypes.Count < 1)
                {
                    throw new ApplicationException("No commands are configured. CommandLine.Application.Initialize will load commands from the Entry assembly only. To load additional commands, use CommandLine.Application.LoadCommands(assembly).");
                }
                try
                {
                    Arguments ca = new Arguments(args);
                    
                    // The flag counts as given when the parsed lookup returns non-null.
                    bool nobanner = ca["nobanner"] != null;
                    if (!nobanner)
                    {
                        //print application name
                        if (!string.IsNullOrEmpty(ProductTitle))
                        {
                            this.Out.WriteLine("{0} {1}   [{2}]", ApplicationTitle, ProductVersion, ProductTitle);
                        }
                        else
                        {
                            this.Out.WriteLine("{0} {1}", ApplicationTitle, ProductVersion);
                        }

                        if (!string.IsNullOrEmpty(ProductCopyright))
                        {
                            this.Out.WriteLine("{0}", ProductCopyright);
                        }
                        this.Out.WriteLine();
                    }

                    // "?" switches usage output to include advanced parameters.
                    IsAdvanced = ca["?"] != null;

                    //no args
                    if (args.Length == 0)
                    {
                        // No arguments at all: print every command's usage and return 1.
                        return this.Usage(null, args);
                    }

                    //command token
                    List<string> argL = new List<string>(args);
                    // Example: ["-nobanner", "copy", "-x"] gives argL ["copy", "-x"] and name
                    // "copy" after the removal below.
                    string name = args[0];

                    //drop -nobanner parameter
                    if (nobanner)
                    {
                        // Only an exact "-nobanner" entry, and only its first occurrence, is
                        // removed.
                        argL.Remove("-nobanner");
                        if (argL.Count == 0)
                        {
                            return this.Usage(null, args);
                        }
                        name = argL[0];
                    }

                    //unknown command
                    if (!this.CLICommandTypes.ContainsKey(name))
                    {
                        // An unregistered name prints the message and then every command's usage.
                        return this.Usage(name + " is not a command.", args);
                    }

                    //otherwise - execut the requested command
                    Type type = this.CLICommandTypes[name];

                    // Needs a public parameterless constructor and a type implementing
                    // ICommandLineCommand. A failure here reaches the general handler. The array
                    // passed on still begins with the command name, so Configure is always used on
                    // this path.
                    ICommandLineCommand command = (ICommandLineCommand)Activator.CreateInstance(type);
                    return this.ExecuteCommand(Console.In, Console.Out, Console.Error, command, argL.ToArray());
                }

                //unknown parameter
                catch (CommandLineException ex)
                {
                    // The message is printed first. The command attribute is then taken from
                    // ex.Command, or looked up from ex.Instance when Command is unset, to print
                    // that command's usage.
                    this.Error.WriteLine(ex.Message);
                    if (ex.Instance != null)
                    {
                        CommandAttribute ca = AttributeUtils.GetAttribute<CommandAttribute>(ex.Instance);
                        if (ex.Command == null)
                        {
                            ex.Command = ca;
                        }
                    }
                    if (ex.Command != null)
                    {
                        this.Out.WriteLine("Usage:");
                        this.Out.WriteLine(this.GetCommandUsage(ex.Command.Text));
                    }
                    return 1;
                }

                //unhandled exception
                catch (Exception ex)
                {
                    // Any other failure, including one a command stored and ExecuteCommand
                    // rethrew, is printed in full and gives exit code 1.
                    this.Error.WriteLine(ex.ToString());
                    return 1;
                }
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="input"></param>
            /// <param name="output"></param>
            /// <param name="error"></param>
            /// <param name="command"></param>
            /// <returns></returns>
            public int ExecuteCommand(TextReader input, TextWriter output, TextWriter error, ICommandLineCommand command, params string[] args)
            {
                // Without args, commands built on CommandLineCommandBase skip SetDefaultValues
                // because their constructor already applied defaults. Other commands get defaults
                // here. With args, Configure applies defaults and then the arguments.
                if (args == null || args.Length == 0)
                {
                    CommandLineCommandBase conBase = command as CommandLineCommandBase;
                    if (conBase == null)
                    {
                        this.Configurator.SetDefaultValues(command);
                    }
                }
                else
                {
                    this.Configurator.Configure(command, args);
                }
                // Validation always runs, on whatever defaults and arguments produced.
                this.Configurator.Validate(command);

                command.Input = input;
                command.Output = output;
                command.Error = error;
                command.Run();
                // Turns a failure the command caught and stored back into an exception, so Run's
                // handlers report it.
                if (command.Exception != null)
                {
                    throw command.Exception;
                }
                // The command's Result, or 0 when it is not an int.
                return command.GetResultAsInt();
            }

            /// <summary>
            /// Load assemblies from which command line Types will be discovered
            /// </summary>
            /// <param name="addonAssembies"></param>
            public void LoadCommands(StringCollection addonAssembies)
            {
                // Copies the collection's strings into a list for the enumerable overload.
                List<string> cmds = new List<string>(addonAssembies.Cast<string>());
                LoadCommands(cmds);
            }

            /// <summary>
            /// Load assemblies from which command line Types will be discovered
            /// </summary>
            /// <param name="addonAssemblies"></param>
            public void LoadCommands(params string[] addonAssemblies)
            {
                // The cast selects the IEnumerable overload. Without it, a string[] argument would
                // bind to this params overload again and recurse without end.
                LoadCommands((IEnumerable<string>)addonAssemblies);
            }

            /// <summary>
            /// Load assemblies from which command line Types will be discovered
            /// </summary>
            /// <param name="addonAssemblies"></param>
            public void LoadCommands(IEnumerable<string> addonAssemblies)
            {
                foreach (string assemblyName in addonAssemblies)
                {
                    try
                    {
                        string filename = assemblyName;
                        // A relative name not found from the current directory is tried next to
                        // the entry assembly. Example: "Addons.dll" becomes the entry assembly's
                        // directory combined with "Addons.dll".
                        if (!File.Exists(filename) && !Path.IsPathRooted(filename)) //not found, not a full path
                        {
                            //root path is the path to the running application
                            string rootPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                            filename = Path.Combine(rootPath, filename);
                        }
                        Assembly assembly = Assembly.LoadFrom(filename);
                        LoadCommands(assembly);
                    }
                    catch (Exception ex)
                    {
                        // The failure is reported and loading continues with the next assembly.
                        // The report goes to the shared application's Error writer even when this
                        // instance is a different one.
                        CommandLine.Application.Error.WriteLine(string.Format("{0}: {1}", assemblyName, ex.Message));
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public interface IArgumentsToObjectPropertiesAdapter
        {
            /// <summary>
            /// ExecuteCommand calls these in the order defaults or Configure (which applies
            /// defaults itself), then Validate.
            /// </summary>
            void SetDefaultValues(object obj);
            void Configure(object obj, string[] args);
            void Validate(object obj);
        }
    }
}
