; Types a greeting into the Notes application and checks it.
#Application Notes
*Type %Greeting%
*CheckText Hello
