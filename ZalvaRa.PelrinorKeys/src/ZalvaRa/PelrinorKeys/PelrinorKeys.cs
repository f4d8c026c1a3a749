using System;

namespace ZalvaRa.PelrinorKeys
{
	public class EncryptExeption : System.Exception
	{ 
		public EncryptExeption()
			: base()
		{
		} 
		
		public EncryptExeption(string message)
			: base(message)
		{
		}
	}

	public class PasswordException : System.Exception
	{ 
		public PasswordException()
			: base()
		{
		} 
		
		public PasswordException(string message)
			: base(message)
		{
		}
	}

	public class KeyException : System.Exception
	{ 
		public PelrinorErrors ErrorCode;
		public KeyException(int ErrorCode)
			: base()
		{
			// The raw native result is stored as an PelrinorErrors value; a code with no named member
			// is still kept as its number.
			this.ErrorCode = (PelrinorErrors)ErrorCode; 
		} 
		
		public KeyException(int ErrorCode, string message)
			: base(message)
		{
			this.ErrorCode = (PelrinorErrors)ErrorCode;
		}
	}
}
