using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace SeldaNix.Exceptions
{
    /// <summary>
    /// Exception when extracting app bundle
    /// </summary>
    /// <seealso cref="System.Exception" />
    [Serializable]
    public class ApplicationBundleException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationBundleException"/> class.
        /// </summary>
        public ApplicationBundleException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationBundleException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ApplicationBundleException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationBundleException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception, or a null reference (<see /> in Visual Basic) if no inner exception is specified.</param>
        public ApplicationBundleException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationBundleException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
        /// <exception cref="ArgumentNullException">
        /// The <paramref name="info" /> parameter is <see langword="null" />.
        /// </exception>
        ///   
        /// <exception cref="SerializationException">
        /// The class name is <see langword="null" /> or <see cref="P:System.Exception.HResult" /> is zero (0).
        /// </exception>
        protected ApplicationBundleException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// When overridden in a derived class, sets the <see cref="T:System.Runtime.Serialization.SerializationInfo" /> with information about the exception.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
        /// <exception cref="ArgumentNullException">
        /// The <paramref name="info" /> parameter is a null reference (<see langword="Nothing" /> in Visual Basic).
        /// </exception>
        ///   
        /// <PermissionSet>
        ///   <IPermission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true" />
        /// </PermissionSet>
        ///   
        /// <PermissionSet>
        ///   <IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="SerializationFormatter" />
        /// </PermissionSet>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Adds nothing beyond the base data. Together with the serialization constructor, this
            // keeps the exception serializable, for example across AppDomain boundaries. Any field
            // added to this class must be written here and read back in that constructor, or it is
            // lost when the exception is serialized.
            base.GetObjectData(info, context);
        }
    }
}
