using System;
using System.Xml.Serialization;
using System.Xml;

namespace BRIRETO
{
	public sealed class MappingSerialize
	{
		private Mapping mMapping = new Mapping();

		public MappingSerialize()
		{
		}


		public void SaveToFile( Mapping pMapping, string pFileName )
		{
			try
			{
				XmlSerializer xmlSerializer = new XmlSerializer( typeof( Mapping ) );
				// Create an XmlTextWriter for the file; it is closed also when Serialize fails.
				using ( XmlTextWriter writer = new XmlTextWriter( pFileName, System.Text.Encoding.Unicode ) )
				{
					// Serialize using the XmlTextWriter.
					xmlSerializer.Serialize( writer, pMapping );
				}
			}
			catch( Exception )
			{
				throw( new Exception("Unable to save mapping file"));
			}
																	
			
		}//end of save to file

		public Mapping ReadFromFile( string pFileName )
		{

			try
			{
				XmlSerializer xmlSerializer = new XmlSerializer( typeof( Mapping ) );
				// Create an XmlTextReader for the file; it is closed also when Deserialize fails.
				using ( XmlTextReader reader = new XmlTextReader( pFileName ) )
				{
					// Setting the resolver to null stops external entities or DTDs in the file from
					// being fetched.
					reader.XmlResolver = null;
					// Deserialize using the XmlTextReader.
					mMapping = ( Mapping )xmlSerializer.Deserialize(reader);
				}
				return mMapping;

			}
			catch( Exception )
			{
				// Every failure, including a missing file or bad XML, comes back as this one
				// generic message with no inner exception.
				throw( new Exception("Unable to read mapping file"));
			}
	
		}//end of read from file


	}//end of class

}//end of namespace
