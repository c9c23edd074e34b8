/*
 * Carries an old and a new password as a change_password XML element with old_password and
 * new_password children; unset values stay null.
 */
using System;
using System.Xml.Serialization;

namespace Quarizo.Model
{
	[XmlRoot("change_password")]
	public class PasswordChangeInfo
	{
		public PasswordChangeInfo() { }

		private String oldPass = null;
		[XmlElement("old_password")]
		public String OldPass
		{
			get { return oldPass; }
			set { oldPass = value; }
		}

		private String newPass = null;
		[XmlElement("new_password")]
		public String NewPass
		{
			get { return newPass; }
			set { newPass = value; }
		}
	}
}
