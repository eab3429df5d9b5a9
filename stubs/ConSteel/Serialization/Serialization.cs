// Stand-in for ConSteel's serialization interfaces, error log and errors (ConSteel.Serialization, ConSteel.Serialization.CSDBDeserialization), written from TeldaVel's callers.
using System;
using System.Collections.Generic;
using ConSteelClassLib.Serialization.Errors;

namespace ConSteel.Serialization
{
    public interface ISerializer
    {
        void Serialize(object obj);
    }
}

namespace ConSteel.Serialization.CSDBDeserialization
{
    public interface IErrorLog
    {
        List<IError> Errors { get; }
        List<IError> Warnings { get; }
    }

    internal class ErrorLog : IErrorLog
    {
        public List<IError> Errors { get; } = new List<IError>();
        public List<IError> Warnings { get; } = new List<IError>();
    }

    // A problem with one object (or with the file when the Guid is empty).
    public class ObjError : IError
    {
        internal ObjError(Guid guid, string message) { Guid = guid; Message = message; }
        internal Guid Guid { get; }
        internal string Message { get; }
        public override string ToString() => Guid == Guid.Empty ? Message : $"Object {Guid}: {Message}";
    }

    public class DifferentObjectsWithSameGUIDException : Exception
    {
        internal DifferentObjectsWithSameGUIDException(Guid guid) : base($"Different objects have the same GUID: {guid}") { Guid = guid; }
        public Guid Guid { get; }
    }
}
