/*
 * Groups four exception types that carry only a message, each derived from ApplicationException
 * and nested in Errors; an Errors instance holds no state.
 */
using System;

namespace BRIRETO
    
{	public sealed class Errors
	{
		public Errors()
		{
		}

		public class GF_RegistrationException : ApplicationException
		{public GF_RegistrationException(string message) : base(message)	{}}

		public class GF_Exception : ApplicationException
			{	public GF_Exception(string message) : base(message) {}}

		public class GF_BitmapException : ApplicationException
			{	public GF_BitmapException(string message) : base(message) {}}

		public class GF_LoadException : ApplicationException
			{public GF_LoadException(string message) : base(message) {}}

		}
}
