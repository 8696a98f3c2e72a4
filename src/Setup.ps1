Write-Output "Setup is running from $PSScriptRoot"
exit 0
