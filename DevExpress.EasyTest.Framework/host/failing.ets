; Types a greeting and checks for another text: the check fails.
#Application Notes
*Type %Greeting%
*CheckText Goodbye
