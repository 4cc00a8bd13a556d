/*
 * Turns raw command-line arguments into a command list for CommandProcessor. Old key=value
 * arguments are first rewritten into flag form with a leading command name, and then a lone
 * argument containing a period becomes an import request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using QuabeNix.CommandLine;

namespace QuabeNix.QuaneVik.Integration
{
	/// <summary>
	/// Checks the command line for instructions
	/// </summary>
	internal static class CommandLine
	{
		public static void ProcessCommandLine( IEnumerable<string> args )
		{
			// Runs before the empty check, so the main window is brought forward even when there
			// are no arguments.
			Controls.WindowExtensions.FullyActivate( App.MainWindow );
			args = args.AsList( );
			if ( args.IsEmpty( ) )
			{
				return;
			}

			args = ProcessLegacyArguments( args ).ToList( );

			//	a single argument containing a period is treated as a file to import.
			if ( args.Count( ) == 1 && args.First( ).Contains( "." ) )
			{
				args = new List<string>( ) { "ImportFile", args.First( ) };
			}

			CommandProcessor.Execute( args );
		}

		/// <summary>
		/// Handles conversion of very old-style API parameters to new-style parameters for backward compatibility.
		/// </summary>
		private static IEnumerable<string> ProcessLegacyArguments( IEnumerable<string> args )
		{
			var modifiedArgs = new List<string>( );
			bool foundOldStyleArgument = false;
			bool foundImportArgument = false;

			foreach ( var arg in args )
			{
				// The patterns are unanchored and the value is everything after the key's "=", so
				// "packageid=a=b" yields "a=b". The first rule that matches wins.
				var match = Regex.Match( arg, @"(?:installerid|packageid)=(.+)", RegexOptions.IgnoreCase );
				if ( match.Success )
				{
					foundOldStyleArgument = true;
					modifiedArgs.Add( "-PackageId" );
					modifiedArgs.Add( Parameters.Escape( match.Groups[1].Value ) );
					continue;
				}

				match = Regex.Match( arg, @"(?:targets|deployto)=(.+)", RegexOptions.IgnoreCase );
				if ( match.Success )
				{
					foundOldStyleArgument = true;
					modifiedArgs.Add( "-Targets" );
					// Splitting comes before URL-decoding, so an encoded comma stays inside one
					// target: "targets=pc1,pc%202" gives "-Targets", "pc1", "pc 2".
					var targets = match.Groups[1].Value.Split( ',' );
					foreach ( var target in targets )
					{
						modifiedArgs.Add( Parameters.Escape( target.UrlDecode( ) ) );
					}

					continue;
				}

				match = Regex.Match( arg, @"deploytofile=(.+)", RegexOptions.IgnoreCase );
				if ( match.Success )
				{
					foundOldStyleArgument = true;
					modifiedArgs.Add( "-TargetFile" );
					modifiedArgs.Add( Parameters.Escape( match.Groups[1].Value ) );
					continue;
				}

				match = Regex.Match( arg, @"username=(.+)", RegexOptions.IgnoreCase );
				if ( match.Success )
				{
					foundOldStyleArgument = true;
					modifiedArgs.Add( "-UserName" );
					modifiedArgs.Add( Parameters.Escape( match.Groups[ 1 ].Value ) );
					continue;
				}

				match = Regex.Match( arg, @"(?:installer|package)=(.+)", RegexOptions.IgnoreCase );
				if ( match.Success )
				{
					foundImportArgument = true;
					// An empty entry stands in the flag position ahead of the package value.
					modifiedArgs.Add( string.Empty );
					modifiedArgs.Add( Parameters.Escape( match.Groups[ 1 ].Value ) );
					continue;
				}

				modifiedArgs.Add( arg );
			}

			// Deployment wins over import, so a mixed argument set becomes BeginDeployment and
			// still contains the empty entry.
			if ( foundOldStyleArgument )
			{
				modifiedArgs.Insert( 0, "BeginDeployment" );
			}
			else if ( foundImportArgument )
			{
				modifiedArgs.Insert( 0, "ImportFile" );
			}

			return modifiedArgs;
		}
	}
}
