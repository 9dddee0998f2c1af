/*
 * Runs the feedback server in process and talks to it through a Lidgren NetClient, as the launcher
 * side does. Every data message opens with an int naming its kind. Next polls the client until a
 * message of a given Lidgren type arrives or two seconds pass, and NextData also reads that kind
 * and checks it. The server is a singleton: it is created before Start and destroyed in finally,
 * where the console writer is also restored. A second test pushes byte arrays through the
 * BinaryFormatter reader used for RPC arguments.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Lidgren.Network;
using ObreRen;
using Xunit;

namespace Program.Tests.Lidgren
{
  public class FeedbackServerTests
  {
    // Next message of this type the game-launcher side receives, within two seconds.
    static NetIncomingMessage Next(NetClient client, NetIncomingMessageType type)
    {
      var sw = Stopwatch.StartNew();
      while (sw.ElapsedMilliseconds < 2000)
      {
        // Messages of other types are read and dropped while waiting.
        NetIncomingMessage msg = client.ReadMessage();
        if (msg == null)
          Thread.Sleep(5);
        else if (msg.MessageType == type)
          return msg;
      }
      // The exception text names the awaited type, so a failing test says what never came.
      throw new TimeoutException(type.ToString());
    }

    static NetIncomingMessage NextData(NetClient client, SelreroGlobals.FeedbackMessageType kind)
    {
      NetIncomingMessage msg = Next(client, NetIncomingMessageType.Data);
      Assert.Equal((int)kind, msg.ReadInt32());
      return msg;
    }

    [Fact]
    public void LauncherOnLocalhostGetsSettingsAndDataAndCallsAnRpc()
    {
      // The calls are those of EEGStudio's ZukorSupport. The server writes the process's console into its
      // log, and its finalizer hands the console a writer that flushes no line: the test runner's console
      // is given back, as its log names each test that finished.
      TextWriter console = Console.Out;
      AlnoTia.Create(SelreroGlobals.SystemID.HeartRateNotNeeded, "EEGStudio");
      AlnoTia server = AlnoTia.Instance;
      // Training info is sent from this handler once a client connects. The test expects the
      // Request message after the system info and source names.
      server.OnClientConnected += () => server.SetTrainigInfo(SelreroGlobals.SourceID.Source1, SelreroGlobals.TrueWhen.ParameterIsAboveEdge, SelreroGlobals.TrainingType.BiofeedbackFeedback, 0, 0);
      server.SetSourceName(SelreroGlobals.SourceID.Source1, "Ralvidor train parameter");
      object[] rpcArgs = null;
      server.AddRPC(new RPC("SetLevel", args => rpcArgs = args));
      Assert.True(server.Start());
      var client = new NetClient(new NetPeerConfiguration("AlnoTia"));
      try
      {
        client.Start();
        client.Connect("127.0.0.1", 20435);
        // The StatusChanged message carries the new status as its first byte.
        Assert.Equal(NetConnectionStatus.Connected, (NetConnectionStatus)Next(client, NetIncomingMessageType.StatusChanged).ReadByte());

        NetIncomingMessage info = NextData(client, SelreroGlobals.FeedbackMessageType.SystemInfo);
        Assert.Equal((int)SelreroGlobals.SystemID.HeartRateNotNeeded, info.ReadInt32());
        Assert.Equal("EEGStudio", info.ReadString());
        // Eight sources: the names message repeats that count, then gives the set name first and
        // default names such as Source2 after it.
        Assert.Equal(8, info.ReadInt32());
        NetIncomingMessage names = NextData(client, SelreroGlobals.FeedbackMessageType.SourceNames);
        Assert.Equal(8, names.ReadInt32());
        Assert.Equal("Ralvidor train parameter", names.ReadString());
        Assert.Equal("Source2", names.ReadString());
        NetIncomingMessage training = NextData(client, SelreroGlobals.FeedbackMessageType.Request);
        // Source1 goes out as 0, then the training type, then the edge rule. The two zero
        // arguments of SetTrainigInfo are not read here.
        Assert.Equal(new[] { 0, (int)SelreroGlobals.TrainingType.BiofeedbackFeedback, (int)SelreroGlobals.TrueWhen.ParameterIsAboveEdge },
          new[] { training.ReadInt32(), training.ReadInt32(), training.ReadInt32() });

        server.SendData(SelreroGlobals.SourceID.Source1, 10.0, 12.5);
        NetIncomingMessage data = NextData(client, SelreroGlobals.FeedbackMessageType.Data);
        // A data message carries the source index and then the two doubles, in the order they were
        // given.
        Assert.Equal(new object[] { 0, 10.0, 12.5 }, new object[] { data.ReadInt32(), data.ReadDouble(), data.ReadDouble() });

        // The RPC layout is: kind, method name, an int (1 here), then the length and the bytes of
        // the BinaryFormatter payload.
        NetOutgoingMessage call = client.CreateMessage();
        call.Write((int)SelreroGlobals.FeedbackMessageType.RPC);
        call.Write("SetLevel");
        call.Write(1);
        var args = new MemoryStream();
        new BinaryFormatter().Serialize(args, new object[] { 3, "hard" });
        call.Write((int)args.Length);
        call.Write(args.ToArray());
        client.SendMessage(call, NetDeliveryMethod.ReliableOrdered);
        var sw = Stopwatch.StartNew();
        // The call arrives asynchronously, so the test polls for up to two seconds for the
        // delegate to set rpcArgs.
        while (rpcArgs == null && sw.ElapsedMilliseconds < 2000)
          Thread.Sleep(5);
        Assert.Equal(new object[] { 3, "hard" }, rpcArgs);

        // Stop first sends a Status message carrying Exit; only then does the connection drop to
        // Disconnected.
        server.Stop();
        NetIncomingMessage status = NextData(client, SelreroGlobals.FeedbackMessageType.Status);
        Assert.Equal((int)SelreroGlobals.Status.Exit, status.ReadInt32());
        Assert.Equal(NetConnectionStatus.Disconnected, (NetConnectionStatus)Next(client, NetIncomingMessageType.StatusChanged).ReadByte());
      }
      finally
      {
        client.Shutdown("bye");
        // Suppressing the finalizer keeps it from swapping the console writer later, while other
        // tests run.
        GC.SuppressFinalize(server);
        AlnoTia.Destroy();
        Console.SetOut(console);
      }
    }

    // An RPC's arguments read back as the plain values the client wrote; a payload naming a type
    // (here a list) is refused, not built.
    [Fact]
    public void RpcArgumentsReadBackPlainValuesAndRefuseANamedType()
    {
      Func<object, byte[]> bytes = o => { var s = new MemoryStream(); new BinaryFormatter().Serialize(s, o); return s.ToArray(); };
      object[] plain = { 3, "hard", 2.5, new DateTime(2025, 7, 3), new[] { 1, 2 } };
      // Ints, strings, doubles, a DateTime and an int array all come back equal.
      Assert.Equal(plain, (object[])Utilities.ByteArrayToObject(bytes(plain)));
      // A List<int> inside the array makes the reader throw SerializationException instead of
      // building the list.
      Assert.Throws<SerializationException>(() => Utilities.ByteArrayToObject(bytes(new object[] { new List<int> { 1 } })));
    }
  }
}
