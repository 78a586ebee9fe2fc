/*
 * One serializable int, which slider steps read as their value.
 */
using System;

[Serializable]
public class UserData
{
    public int intData;
}
