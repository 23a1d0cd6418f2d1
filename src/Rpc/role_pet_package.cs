/*
 * Client and server halves of the RolePetPackage remote interface. role_pet_package.Init creates
 * the factory, and the factory's constructor registers it with hcore.System under
 * "RolePetPackage"; CreateProxy then returns a RolePetPackageProxy for a given object id. Each
 * proxy method passes its numbered Method and its arguments to RpcCalls.Send, with the success
 * callback wrapped in a VoidCall or a ResultCall<bool>. On the receiving side, a subclass of
 * RolePetPackageServlet implements the five abstract methods, and Process routes each incoming
 * method id to one of them.
 */
using System;
using System.Collections.Generic;
using hcore;

// RolePetPackage: the role's pet requests (carry into battle, recall, revive, sell, fuse); each request is sent through RpcCalls.

public class role_pet_package
{
	public static void Init()
	{
		// The new instance is not stored here; its constructor does all the registering.
		new RolePetPackageProxyFactory();
	}
}

public class RolePetPackageProxy : ObjectProxy
{
	public static string interface_name()
	{
		return "RolePetPackage";
	}

	public RolePetPackageProxy(string inf, long id) : base(inf, id)
	{
	}

	/// <summary>
	/// The number is the method id. It must equal the case in the servlet's Process that handles
	/// this request (1 for carry) and the index of its row in paramTypes.
	/// </summary>
	public static Method carry_method = new Method("carry", 1, false, 10000);
	public void carry(long uuid, long petUuid, Callback callback, Callback<runtime_exception> exception_callback = null)
	{
		// Arguments go in the order the servlet's case unboxes them: uuid first, then petUuid.
		RpcCalls.Send(this, carry_method, new RpcCalls.VoidCall { onSuccess = callback }, exception_callback, uuid, petUuid);
	}

	public static Method uncarry_method = new Method("uncarry", 2, false, 10000);
	public void uncarry(long uuid, long petUuid, Callback callback, Callback<runtime_exception> exception_callback = null)
	{
		RpcCalls.Send(this, uncarry_method, new RpcCalls.VoidCall { onSuccess = callback }, exception_callback, uuid, petUuid);
	}

	public static Method relive_method = new Method("relive", 3, false, 10000);
	public void relive(long uuid, long petUuid, bool useDiamond, Callback callback, Callback<runtime_exception> exception_callback = null)
	{
		RpcCalls.Send(this, relive_method, new RpcCalls.VoidCall { onSuccess = callback }, exception_callback, uuid, petUuid, useDiamond);
	}

	public static Method recycle_method = new Method("recycle", 4, false, 10000);
	public void recycle(long petUuid, Callback callback, Callback<runtime_exception> exception_callback = null)
	{
		RpcCalls.Send(this, recycle_method, new RpcCalls.VoidCall { onSuccess = callback }, exception_callback, petUuid);
	}

	public static Method combinePet_method = new Method("combinePet", 5, false, 10000);
	/// <summary>
	/// combinePet is the only pet request with a reply, so it is the only one whose callback is
	/// wrapped in a ResultCall&lt;bool&gt;.
	/// </summary>
	public void combinePet(long dstPetUuid, long petUuid, Callback<bool> callback, Callback<runtime_exception> exception_callback = null)
	{
		RpcCalls.Send(this, combinePet_method, new RpcCalls.ResultCall<bool> { onSuccess = callback }, exception_callback, dstPetUuid, petUuid);
	}
}

public class RolePetPackageProxyFactory : IProxyFactory
{
	public RolePetPackageProxyFactory()
	{
		hcore.System.Instance.RegisterProxyFactory("RolePetPackage", this);
	}

	public ObjectProxy CreateProxy(long id)
	{
		return new RolePetPackageProxy(RolePetPackageProxy.interface_name(), id);
	}
}

/// <summary>
/// Incoming side. Process decodes the arguments by field index and calls the matching abstract method;
/// combinePet writes its result at index 0.
/// </summary>
public abstract class RolePetPackageServlet : Servlet
{
	public abstract void carry(long uuid, long petUuid);

	public abstract void uncarry(long uuid, long petUuid);

	public abstract void relive(long uuid, long petUuid, bool useDiamond);

	public abstract void recycle(long petUuid);

	public abstract bool combinePet(long dstPetUuid, long petUuid);

	public RolePetPackageServlet(bool reg, long id) : base(reg, id) {}

	public override string InterfaceName()
	{
		return "RolePetPackage";
	}

	/// <summary>
	/// Row i holds the argument types of method id i. Row 0 is null because ids start at 1, and the
	/// number of rows sets the range Process accepts (1 to 5).
	/// </summary>
	static readonly Type[][] paramTypes = {
		null,
		new Type[] { typeof(long), typeof(long) },
		new Type[] { typeof(long), typeof(long) },
		new Type[] { typeof(long), typeof(long), typeof(bool) },
		new Type[] { typeof(long) },
		new Type[] { typeof(long), typeof(long) },
	};

	public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
	{
		// An id outside 1 to 5, such as 0 or 6, is logged and nothing is written to outStream.
		if (method_id < 1 || method_id >= paramTypes.Length)
		{
			LogSystem<LogicLog>.Error("method " + method_id + " not found in RolePetPackageServlet!");
			return;
		}
		// Parameters are read against the row for this id. For example, id 3 reads long, long,
		// bool, which case 3 then unboxes from p[1], p[2] and p[3].
		object[] p = RpcCalls.LoadParams(inStream, paramTypes[method_id], "RolePetPackageServlet");
		// There is no default branch. A paramTypes row added without a matching case would have
		// its arguments read and then do nothing.
		switch (method_id)
		{
		case 1:
			carry((long)p[1], (long)p[2]);
			break;
		case 2:
			uncarry((long)p[1], (long)p[2]);
			break;
		case 3:
			relive((long)p[1], (long)p[2], (bool)p[3]);
			break;
		case 4:
			recycle((long)p[1]);
			break;
		case 5:
			// The subclass's bool is written at index 0; the void cases write nothing back.
			Serializer.Save(outStream, 0, typeof(bool), combinePet((long)p[1], (long)p[2]));
			break;
		}
	}
}
