/*
 * Collects the messages an IValidatable raises while it validates itself. Validate attaches the
 * error handler only for the duration of the call and runs only while no messages have been
 * collected, so once an error is recorded, later calls do nothing. Each handler records the
 * message and sets Cancel.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Quarizo
{
	/// <summary>
	/// A class that contains logic for validassing logic of Validatable objects.
	/// </summary>
    public class Validator
    {
		private IList messages;
		public IList Messages 
        { 
            get { return messages; } 
        }

        public Validator()
        {
            messages = new List<string>();
        }

        /// <summary>
        /// A null list falls back to a new List&lt;string&gt;.
        /// </summary>
        public Validator(IList list)
        {
            if (list == null)
            {
                messages = new List<string>();
            }
            else
            {
                messages = list;
            }
        }

		public void Validate(IValidatable v)
		{
            if (Messages == null || Messages.Count < 1)
            {
                v.ValidationError += new EventHandler<ValidateEventArgs>(this.IValidatable_ValidationError);
                v.Validate();
                v.ValidationError -= new EventHandler<ValidateEventArgs>(this.IValidatable_ValidationError);
            }
		}

		/// <summary>
		/// Validate does not attach this handler; callers must subscribe it themselves.
		/// </summary>
		public void IValidatable_ValidationWarning(object sender, ValidateEventArgs e)
		{
			if (Messages != null)
			{
				Messages.Add(e.Message);
                e.Cancel = true;
			}
		}

		public void IValidatable_ValidationError(object sender, ValidateEventArgs e)
		{
			if (Messages != null)
			{
				Messages.Add(e.Message);
                e.Cancel = true;
			}
		}
	}
}
