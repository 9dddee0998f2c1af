/*
 * Gives a WCF client a user name and password. Both overloads set them on the client's credentials
 * and install a PasswordDigestBehavior carrying them and a time offset; the shorter overload uses
 * a zero offset.
 */
using MediaLibrary.Tools.EndpointBehaviors;
using MediaLibrary.Tools.MessageInspectors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace MediaLibrary
{
  public static class OnvifClentExtensions
    {
        public static void SetCredential<T>(this ClientBase<T>client, NetworkCredential credential) where T : class
        {
            client.SetCredential<T>(credential, TimeSpan.Zero);
        }

        public static void SetCredential<T>(this ClientBase<T> client, NetworkCredential credential, TimeSpan offset) where T : class
        {

            // A null credential, or one missing a user name or password, leaves the client
            // untouched.
            if (credential != null)
            {
                if ((credential.UserName != null) && (credential.Password != null))
                {
                    // Mono's HTTP transport takes the user name for Digest from here.
                    client.ClientCredentials.UserName.UserName = credential.UserName;
                    client.ClientCredentials.UserName.Password = credential.Password;
                    // Replacing rather than adding keeps a single digest behavior, so calling
                    // again with new credentials updates it. Only the first existing one found is
                    // removed.
                    var existingBehavior = client.Endpoint.Behaviors.OfType<PasswordDigestBehavior>().FirstOrDefault();
                    if (existingBehavior == null)
                    {
                        client.Endpoint.Behaviors.Add(new PasswordDigestBehavior(credential.UserName, credential.Password,offset));
                    }
                    else
                    {
                        client.Endpoint.Behaviors.Remove(existingBehavior);
                        client.Endpoint.Behaviors.Add(new PasswordDigestBehavior(credential.UserName, credential.Password, offset));
                    }
                }
            }
        }
    }
}
