/*
 * Defines the model for chained script commands: the input and result types of a command, lists of
 * commands, and Script, which is itself a command holding a list of commands. Input and result
 * specifications compare by mime type, input also by source. A Script can be walked recursively
 * with Apply, numbered and linked with Explicitize, combined with Merge and checked with Validate.
 * Under implicit chaining, Validate requires each command's input type to match the previous
 * command's result type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quarizo.Model
{
    /// <remarks/>
    public class InputSpecification
    {
        string mimeType;
        string source;

        public InputSpecification()
        {
        }

        /// <summary>
        /// Leaves the source null.
        /// </summary>
        public InputSpecification(string type)
            : this(type, null)
        {
        }

        public InputSpecification(string type, string src)
        {
            mimeType = type;
            source = src;
        }

        [XmlElement("type")]
        public string MimeType
        {
            get { return mimeType; }
            set { mimeType = value; }
        }
        [XmlElement("src")]
        public string Source
        {
            get { return source; }
            set { source = value; }
        }

        /// <summary>
        /// Equal specifications hash equally: a null mime type gives 1 whatever the source;
        /// otherwise the result is the mime type's hash plus the source's hash, or plus 1 when the
        /// source is null.
        /// </summary>
        public override int GetHashCode()
        {
            return (mimeType == null ? 1 : mimeType.GetHashCode()+(source == null ? 1 : source.GetHashCode()));
        }

        /// <summary>
        /// Both fields are compared with object.Equals, so two nulls match.
        /// </summary>
        public override bool Equals(object obj)
        {
            InputSpecification rhs = obj as InputSpecification;
            if (rhs == null)
                return false;
            else
                return object.Equals(mimeType, rhs.mimeType) && object.Equals(source, rhs.source);
        }
    }

    /// <remarks/>
    public class ResultSpecification
    {
        string mimeType;

        public ResultSpecification()
        {
        }

        public ResultSpecification(string type)
        {
            mimeType = type;
        }


        [
        System.Xml.Serialization.XmlElement("type")]
        public string MimeType
        {
            get { return mimeType; }
            set { mimeType = value; }
        }


        /// <summary>
        /// A null mime type hashes to 0, in line with Equals, which treats two null types as equal.
        /// </summary>
        public override int GetHashCode()
        {
            return (mimeType == null ? 0 : mimeType.GetHashCode());
        }

        public override bool Equals(object obj)
        {
            ResultSpecification rhs = obj as ResultSpecification;
            if (rhs == null)
                return false;
            else
                return object.Equals(mimeType, rhs.mimeType);
        }
    }


    /// <remarks/>
    [System.Serializable]
    [XmlRoot("commands")]
    public class ScriptCommandList : List<ScriptCommand>
    {
        public ScriptCommandList()
        { }

        public ScriptCommandList(IEnumerable<ScriptCommand> collection)
            : base(collection)
        { }

        #region Equals...
        /// <summary>
        /// Equality is delegated to CollectionUtils.CollectionsEqual over the commands; an object
        /// of any other type, including a plain List, compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            ScriptCommandList rhs = obj as ScriptCommandList;
            if (rhs == null)
                return false;
            else
                return Quarizo.CollectionUtils.CollectionsEqual(this, rhs);
        }
        public override int GetHashCode()
        {
            return Count;
        }
        #endregion
    }

    /// <remarks/>
    [System.Serializable]
    [XsdDataFormat("http://schemas.quarizo.com/2010/09/", "script", VendorScopedSubType = "script")]
    [Display(SingularNoun = "script", ImageKey = "script")]
    [XmlRoot("script")]
    public class Script : ScriptCommand
    {
        string sourceHref;
        string runAt;

        [XmlAttribute("src")]
        public string SourceHref
        {
            get { return sourceHref; }
            set { sourceHref = value; }
        }
        [XmlAttribute("runat")]
        public string RunAt
        {
            get { return runAt; }
            set { runAt = value; }
        }

        /// <summary>
        /// Walks this script and everything nested in it, calling apply for each object that is a
        /// T.
        /// </summary>
        public virtual void Apply<T>(Action<T> apply) where T : class
        {
            Apply(this, apply);
        }

        /// <summary>
        /// Depth-first: the script itself first if it is a T, then its commands in order, with each
        /// nested script expanded in place by a recursive call. For script A holding c1, script B
        /// (holding c2) and c3, Apply&lt;ScriptCommand&gt; visits A, c1, B, c2, c3. Every script
        /// reached needs a non-null CommandList.
        /// </summary>
        public static void Apply<T>(Script script, Action<T> apply)
            where T : class
        {
            {
                T o = script as T;
                if (o != null)
                    apply(o);
            }

            // A nested script that is also a T is passed to apply once, at the top of the
            // recursive call.
            foreach (ScriptCommand command in script.CommandList)
            {
                {
                    T o = command as T;
                    if (o != null && !(command is Script))
                        apply(o);
                }

                {
                    Script s = command as Script;
                    if (s != null)
                        Apply<T>(s, apply);
                }
            }
        }

        /// <summary>
        /// Gives each command the Id urn:0, urn:1 and so on by position, and points each command
        /// after the first at the one before it through Input.Source; three commands get urn:0 to
        /// urn:2, and the third reads from urn:1. Chaining is left unchanged, and every command
        /// after the first needs a non-null Input.
        /// </summary>
        public void Explicitize()
        {
            for (int i = 0; i < this.CommandList.Count; i++)
            {
                ScriptCommand command = this.CommandList[i];
                command.Id = string.Format("urn:{0}", i);
                if (i > 0)
                    command.Input.Source = string.Format("urn:{0}", i - 1);
            }
        }

        /// <remarks/>
        public enum ChainingType
        {
            [XmlEnum("implicit")]
            Implicit,
            /// <remarks/>
            [XmlEnum("explicit")]
            Explicit,
            /// <remarks/>
            [XmlEnum("none")]
            None,
        }

        /// <summary>
        /// New scripts default to implicit chaining, the only mode that Validate checks.
        /// </summary>
        ChainingType chaining = ChainingType.Implicit;
        /// <remarks/>
        [XmlAttribute("chaining")]
        public ChainingType Chaining
        {
            get
            {
                return this.chaining;
            }
            set
            {
                this.chaining = value;
            }
        }

        ScriptCommandList commandList;
        /// <remarks/>
        [XmlArray("commands")]
        [XmlArrayItem("command")]
        public ScriptCommandList CommandList
        {
            get
            {
                return this.commandList;
            }
            set
            {
                this.commandList = value;
            }
        }

        /// <summary>
        /// Both constructors give the script its own list; the params version copies the given
        /// commands into it.
        /// </summary>
        public Script()
        {
            this.CommandList = new ScriptCommandList();
        }

        public Script(params ScriptCommand[] commands)
        {
            this.CommandList = new ScriptCommandList(commands);
        }

        /// <summary>
        /// Only the commands and the chaining mode are compared; SourceHref, RunAt and inherited
        /// members play no part in equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            Script rhs = obj as Script;
            if (rhs == null)
                return false;
            else
            {
                bool b = Quarizo.CollectionUtils.CollectionsEqual(commandList, rhs.commandList) && object.Equals(chaining, rhs.chaining);
                return b;
            }
        }

        public override int GetHashCode()
        {
            // ScriptCommandList hashes to its Count, so this is the command count XOR the hash of
            // the chaining value.
            return (commandList == null ? 0 : commandList.GetHashCode()) ^ chaining.GetHashCode();
        }

        /// <summary>
        /// When overrideChaining is set, the argument's Chaining is overwritten first, so that
        /// object changes even if the merge then throws. The merge goes ahead only when both
        /// scripts use None; the other script's command objects are then appended to this list as
        /// the same references.
        /// </summary>
        public void Merge(Script script, bool overrideChaining)
        {
            if (overrideChaining)
                script.Chaining = this.Chaining;

            if ((this.Chaining != ChainingType.None) || (this.Chaining != script.Chaining))
                throw new ApplicationException("Can only merge scripts with Chaining==None");

            if (this.CommandList == null)
                this.CommandList = new ScriptCommandList();

            this.CommandList.AddRange(script.CommandList);
        }

        /// <summary>
        /// The first command is never checked, and neither is a command whose predecessor has a
        /// null result type, because mimeType is still null at that point. The comparison is an
        /// exact, case-sensitive string match.
        /// </summary>
        public void Validate()
        {
            string mimeType = null;
            foreach (ScriptCommand command in this.CommandList)
            {
                if (mimeType != null && this.Chaining == ChainingType.Implicit)
                    if (command.Input.MimeType != mimeType)
                        throw new ApplicationException(string.Format("{0} input type of \"{1}\" does not match previous command's implicit result type of \"{2}\".", command, command.Input, mimeType));
                mimeType = command.Result.MimeType;
            }

        }
    }

}
