/*
 	delegate_types.cs 
	A bunch of defineitions for delegates of type void that have various numbers of parameter.
	These can be used to define references to methods or functions that take a specific number of arguments.
*/
public delegate void Callback();

public delegate void Callback< Type1 >( ref Type1 Arguemnt1 );

public delegate void Callback< Type1, Type2 >( ref Type1 Arguemnt1, 
                                                            ref Type2 Argument2 );

public delegate void Callback< Type1, Type2, Type3 >( ref Type1 Arguemnt1, 
                                                            ref Type2 Argument2, 
                                                            ref Type3 Argument3 );

/// <summary>
/// Every parameter is ref, so a listener can write a result back to the sender, as the
/// damage-per-second query does.
/// </summary>
public delegate void Callback< Type1, Type2, Type3, Type4 >( ref Type1 Arguemnt1, 
                                                            ref Type2 Argument2, 
                                                            ref Type3 Argument3, 
                                                            ref Type4 Arguement4);

/// <summary>
/// Five-argument form. The ref rule applies to every argument.
/// </summary>
public delegate void Callback< Type1, Type2, Type3, Type4, Type5 >( ref Type1 Arguemnt1, 
                                                            ref Type2 Argument2, 
                                                            ref Type3 Argument3, 
                                                            ref Type4 Arguement4,
                                                            ref Type5 Arguement5);
