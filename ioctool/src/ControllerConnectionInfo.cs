/*
 * Holds a controller URI and credentials, and raises PropertyChanged on every assignment to either
 * property, even when the value is unchanged. Each setter takes its property name from its own
 * accessor name with the "set_" prefix removed. It caches that name in a static field shared by
 * all instances.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.ComponentModel;
using System.Reflection;

namespace Quarizo
{
	public class ControllerConnectionInfo : INotifyPropertyChanged
	{

		public ControllerConnectionInfo()
		{
			// Starts with an empty NetworkCredential, so Credentials is not null until a caller
			// assigns null.
			Credentials = new NetworkCredential();
		}

		static string _CredentialsMemberName;
		private ICredentials _Credentials;
		private static string _ControllerUriMemberName;
		private Uri _ControllerUri;

		public virtual ICredentials Credentials
		{
			get
			{
				return _Credentials;
			}
			set
			{
				_Credentials = value;
				NotifyPropertyChanged(_CredentialsMemberName ?? (_CredentialsMemberName = MethodInfo.GetCurrentMethod().Name.Remove(0, 4)));
			}
		}

		public virtual Uri ControllerUri
		{
			get
			{
				return _ControllerUri;
			}
			set
			{
				_ControllerUri = value;
				NotifyPropertyChanged(_ControllerUriMemberName ?? (_ControllerUriMemberName = MethodInfo.GetCurrentMethod().Name.Remove(0, 4)));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void NotifyPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				var args = new PropertyChangedEventArgs(propertyName);
				PropertyChanged(this, args);
			}
		}

	}
}
