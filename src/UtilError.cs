/*
 * Logs match failures. LogMatch writes a fixed line for the category code and then always logs the
 * exception. The general code adds no line, and an unknown code logs a generic one.
 */
using UnityEngine;
using System;

public class UtilError {

	public const int ERROR_MATCH_WWW		= 0;
	public const int ERROR_MATCH_DATA		= 1;
	public const int ERROR_MATCH_PREPARE	= 2;
	public const int ERROR_MATCH_PROCESS	= 3;
	public const int ERROR_MATCH_GENERAL	= 99;

	public static void LogMatch( int errorType, Exception ex ) {
		switch( errorType ) {
		case ERROR_MATCH_WWW:
			Debug.LogError("Match WWW Error");
			break;
		case ERROR_MATCH_DATA:
			Debug.LogError("Match Data Error");
			break;
		case ERROR_MATCH_PREPARE:
			Debug.LogError("Match Prepare Error");
			break;
		case ERROR_MATCH_PROCESS:
			Debug.LogError("Match Process Error");
			break;
		case ERROR_MATCH_GENERAL:
			break;
		default:
			Debug.LogError("Undefined Match Error");
			break;
		}
		Debug.LogException(ex);
	}


}
