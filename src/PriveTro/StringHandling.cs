/*
 * Formats arrays as "{ a, b, c }" strings by repeated concatenation, with one overload per element
 * type. GameObject arrays print each object's name instead of ToString.
 */
using UnityEngine;

namespace PriveTro{
public class StringHandling  
{
	public StringHandling (){}


/// <summary>
/// An empty array returns "{ }". A null element throws on ToString.
/// </summary>
public static string ArrayToString( object[] array){
string outString = "{ ";

	for(int i = 0; i< array.Length; i++)
		{
			// The last element adds the closing brace. For {1, 2} the loop builds "{ 1, " and then
			// "{ 1, 2 }".
			if (i==array.Length-1)
				{outString = outString + array[i].ToString() + " }";}
			else {
				outString = outString + array[i].ToString() + ", ";}
		}
	return array.Length == 0 ? outString + "}" : outString;
}


public static string ArrayToString( int[] array){
string outString = "{ ";

	for(int i = 0; i< array.Length; i++)
		{
			if (i==array.Length-1)
				{outString = outString + array[i].ToString() + " }";}
			else {
				outString = outString + array[i].ToString() + ", ";}
		}
	return array.Length == 0 ? outString + "}" : outString;
}

public static string ArrayToString( bool[] array){
string outString = "{ ";

	for(int i = 0; i< array.Length; i++)
		{
			if (i==array.Length-1)
				{outString = outString + array[i].ToString() + " }";}
			else {
				outString = outString + array[i].ToString() + ", ";}
		}
	return array.Length == 0 ? outString + "}" : outString;
}

public static string ArrayToString( float[] array){
string outString = "{ ";

	for(int i = 0; i< array.Length; i++)
		{
			if (i==array.Length-1)
				{outString = outString + array[i].ToString() + " }";}
			else {
				// float.ToString follows the current culture, so in some locales 1.5 prints as 1,5
				// and looks the same as the ", " separator.
				outString = outString + array[i].ToString() + ", ";}
		}
	return array.Length == 0 ? outString + "}" : outString;
}

public static string ArrayToString( Vector3[] array){
string outString = "{ ";

	for(int i = 0; i< array.Length; i++)
		{
			if (i==array.Length-1)
				{outString = outString + array[i].ToString() + " }";}
			else {
				outString = outString + array[i].ToString() + ", ";}
		}
	return array.Length == 0 ? outString + "}" : outString;
}

public static string ArrayToString( GameObject[] array){
string outString = "{ ";

	for(int i = 0; i< array.Length; i++)
		{
			// Reads name directly, so a null entry throws.
			if (i==array.Length-1)
				{outString = outString + array[i].name + " }";}
			else {
				outString = outString + array[i].name + ", ";}
		}
	return array.Length == 0 ? outString + "}" : outString;
}



}}
